// Stands in for the Power Vision CX (PV12) behind the DZX WinUSB library and its HID bootloader: it answers the PV12 and PVCX boot drivers from the state it keeps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using DORLATIX.Devices.Comms.Hid;
using DORLATIX.Files.Binary;

namespace DZX.Devices.USB.Units
{
    /// <summary>
    /// A Power Vision CX. In its application it shows a WinUSB interface (product 4007), answering
    /// from what it keeps: its GUID, serial number and versions, the vehicle it is plugged into (the
    /// ECU's identity and tune) and the files on its drive (a folder); it passes on the ECU's OBD
    /// answers and the wideband readings it is fed. Unlock keys are a licence check: every key is
    /// refused. Beside it, in both programs, it shows a HID interface (product 4006) whose feature
    /// report 2 tells the program running; the bootloader erases and writes its 512 KiB flash and
    /// takes the production record (serial number and signed GUID).
    /// </summary>
    public class PV12Unit : UsbUnit
    {
        public const int FlashSize = 0x80000;

        // Commands and results of the application (WinUSB) and of the bootloader (HID reports).
        private const byte GetGuid = 0x01, ReadSerial = 0x02, ExecuteBoot = 0x03, ReadInfo = 0x04, GetSeed = 0x0A, SendKey = 0x0B,
            PassThroughPacket = 0xCA, TellWriteFile = 0xFA, GetEcuId = 0xFB;
        private const byte OK = 0x00, ErrObdIo = 0x02, ErrFilesystem = 0x07, ErrInvalidUnlockKey = 0x11;
        private const byte BootExecuteBoot = 0x02, BootExecuteUser = 0x03, ClearBuffer = 0x05, WriteBuffer = 0x06, FlashBuffer = 0x07,
            EraseMemory = 0x08, ResetHashPointer = 0x09, WriteConfig = 0x0C;
        private const byte ErrUnsupported = 0x01, ErrInvalidArgument = 0x04, ErrBufferOverflow = 0x06;
        private const int BufferSize = 0x1000, ReportData = 61;

        private readonly object sync = new object();
        private readonly Random random = new Random();
        private readonly byte[] flash = Enumerable.Repeat((byte)0xFF, FlashSize).ToArray();
        private readonly List<byte> buffer = new List<byte>();
        private PV12HidInterface hid;
        private int guidRequests;

        public PV12Unit(Guid guid, string serialNumber, Version mainVersion, Version bootVersion)
        {
            Guid = guid;
            SerialNumber = serialNumber;
            MainVersion = mainVersion;
            BootVersion = bootVersion;
        }

        public Guid Guid { get; }

        /// <summary>Null while the unit has not been given its production record.</summary>
        public string SerialNumber { get; private set; }

        public Version MainVersion { get; }

        public Version BootVersion { get; }

        /// <summary>Set before plugging in for a unit that starts in its bootloader (e.g. a new one).</summary>
        public bool InBootloader { get; set; }

        /// <summary>The vehicle the unit is plugged into; null when none.</summary>
        public PV3Vehicle Vehicle { get; set; }

        /// <summary>The folder the unit's USB drive shows; the files the program tells it to write to the ECU are there.</summary>
        public string Drive { get; set; }

        /// <summary>The signature part of the production record (32 bytes), null before it is written.</summary>
        public byte[] SignedGuid { get; private set; }

        /// <summary>The encryption the bootloader last reset its hash pointer for.</summary>
        public byte EncryptionType { get; private set; }

        /// <summary>The GUID requests the unit has answered (the program's keep-alive pings among them).</summary>
        public int GuidRequests => Volatile.Read(ref guidRequests);

        /// <summary>A copy of the flash.</summary>
        public byte[] Flash
        {
            get { lock (sync) return (byte[])flash.Clone(); }
        }

        protected override string CurrentPath => string.Format(@"\\?\usb#vid_10b6&pid_4007#{0}#{{{1}}}", Guid.ToString("N"), USBDevice.DefaultInterfaceGuid);

        private string HidPath => string.Format(@"\\?\hid#vid_10b6&pid_4006#{0}#{{4d1e55b2-f16f-11cf-88cb-001111000030}}", Guid.ToString("N"));

        /// <summary>Plugs the unit in: its WinUSB interface (in its application) and its HID interface.</summary>
        public new void Plug()
        {
            if (!InBootloader)
                base.Plug();
            hid = new PV12HidInterface(this, new HidInfo { Path = HidPath, VendorId = 0x10B6, ProductId = 0x4006 });
            Hid.Attach(hid);
        }

        public new void Unplug()
        {
            base.Unplug();
            PV12HidInterface gone = hid;
            hid = null;
            if (gone != null)
                Hid.Detach(gone);
        }

        /// <summary>Passes on an OBD answer seen on the vehicle's bus: CAN ID, length, then the answer.</summary>
        public void PassThrough(uint canId, params byte[] answer)
        {
            Send(new[] { PassThroughPacket }.Concat(BitConverter.GetBytes(canId)).Concat(BitConverter.GetBytes((uint)answer.Length)).Concat(answer).ToArray());
        }

        /// <summary>
        /// Sends a channel packet with the wideband readings fed: the sensor count, then two slots
        /// of lambda ticks, status (1 ready, 2 error) and diagnostic code; unfitted slots are zero.
        /// </summary>
        public void Wideband(params (ushort LambdaTics, bool Ready, bool Error, byte DiagCode)[] sensors)
        {
            var data = new List<byte> { (byte)sensors.Length };
            for (int i = 0; i < 2; i++)
            {
                var s = i < sensors.Length ? sensors[i] : default;
                data.AddRange(BitConverter.GetBytes(s.LambdaTics));
                data.Add((byte)((s.Ready ? 1 : 0) | (s.Error ? 2 : 0)));
                data.Add(s.DiagCode);
            }
            // One key-length-value item; the key's low byte is the packet's command (0xCB).
            Send(BitConverter.GetBytes((ushort)KLV_Key.PVCX_WIDEBAND_INFO).Concat(BitConverter.GetBytes(data.Count)).Concat(data).ToArray());
        }

        internal override void Receive(byte[] packet)
        {
            if (InBootloader)
                return;
            PV3Vehicle vehicle = Vehicle;
            switch (packet[0])
            {
                case GetGuid:
                    Interlocked.Increment(ref guidRequests);
                    Reply(packet[0], OK, Guid.ToByteArray());
                    break;
                case ReadSerial:
                    Reply(packet[0], OK, SerialNumber == null ? Enumerable.Repeat((byte)0xFF, 24).ToArray() : Field(SerialNumber, 24));
                    break;
                case ReadInfo:
                    Reply(packet[0], OK, new byte[] { 1, 0, 0, 0 }.Concat(Guid.ToByteArray()).Concat(Numbers(BootVersion)).Concat(Numbers(MainVersion)).ToArray());
                    break;
                case ExecuteBoot:
                    Later(() => Restart(true));
                    break;
                case GetSeed:
                    var seed = new byte[8];
                    lock (random)
                        random.NextBytes(seed);
                    Reply(packet[0], OK, seed);
                    break;
                // Unmarrying is a licence check: every key is refused.
                case SendKey:
                    Reply(packet[0], ErrInvalidUnlockKey);
                    break;
                case GetEcuId:
                    Reply(packet[0], vehicle == null ? ErrObdIo : OK, VehicleInfo(vehicle));
                    break;
                case TellWriteFile:
                    string name = Encoding.ASCII.GetString(packet, 1, packet.Length - 1).TrimEnd('\0');
                    string file = Drive == null ? null : Path.Combine(Drive, name);
                    if (vehicle == null)
                        Reply(packet[0], ErrObdIo);
                    else if (file == null || !File.Exists(file))
                        Reply(packet[0], ErrFilesystem);
                    else
                    {
                        vehicle.EcuImage = File.ReadAllBytes(file);
                        vehicle.EcuImageName = name;
                        Reply(packet[0], OK);
                    }
                    break;
            }
        }

        /// <summary>Feature report 2: the program running (0 boot, 1 user) and the GUID.</summary>
        internal bool GetFeature(byte[] report)
        {
            if (report[0] != 0x02)
                return false;
            report[1] = (byte)(InBootloader ? 0 : 1);
            Guid.ToByteArray().CopyTo(report, 2);
            return true;
        }

        /// <summary>A bootloader report: report ID, command, data size, data. Most commands are answered with one result byte.</summary>
        internal void HidReceive(PV12HidInterface from, byte[] report)
        {
            // An interface left behind by a restart is no longer the unit's.
            if (from != hid)
                return;
            byte command = report[1];
            byte[] data = report.Skip(3).Take(Math.Min((int)report[2], ReportData)).ToArray();
            if (command == BootExecuteBoot || command == BootExecuteUser)
            {
                bool toBoot = command == BootExecuteBoot;
                if (toBoot != InBootloader)
                    Later(() => Restart(toBoot));
                return;
            }
            byte result = InBootloader ? Boot(command, data) : ErrUnsupported;
            from.Reply(new byte[] { 0x01, command, 1, result });
        }

        private byte Boot(byte command, byte[] data)
        {
            lock (sync)
            {
                switch (command)
                {
                    case ClearBuffer:
                        buffer.Clear();
                        return OK;
                    case WriteBuffer:
                        if (buffer.Count + data.Length > BufferSize)
                            return ErrBufferOverflow;
                        buffer.AddRange(data);
                        return OK;
                    case FlashBuffer:
                        int at = BitConverter.ToInt32(data, 0);
                        if (at < 0 || at + buffer.Count > FlashSize)
                            return ErrInvalidArgument;
                        // As in flash, writing only clears bits.
                        for (int i = 0; i < buffer.Count; i++)
                            flash[at + i] &= buffer[i];
                        buffer.Clear();
                        return OK;
                    case EraseMemory:
                        int from = BitConverter.ToInt32(data, 0), size = BitConverter.ToInt32(data, 4);
                        if (from < 0 || from + size > FlashSize)
                            return ErrInvalidArgument;
                        for (int i = from; i < from + size; i++)
                            flash[i] = 0xFF;
                        return OK;
                    case ResetHashPointer:
                        EncryptionType = data[0];
                        return OK;
                    case WriteConfig:
                        SerialNumber = Encoding.UTF8.GetString(data, 0, 24).Trim('\0');
                        SignedGuid = data.Skip(24).Take(32).ToArray();
                        return OK;
                    default:
                        return ErrUnsupported;
                }
            }
        }

        private void Restart(bool bootloader)
        {
            Unplug();
            InBootloader = bootloader;
            Plug();
        }

        private void Reply(byte command, byte result, byte[] data = null)
        {
            Send(new[] { command, result }.Concat(data ?? new byte[0]).ToArray());
        }

        private static IEnumerable<byte> Numbers(Version v)
        {
            return new[] { v.Major, v.Minor, v.Build, v.Revision }.SelectMany(n => BitConverter.GetBytes((short)n));
        }
    }
}
