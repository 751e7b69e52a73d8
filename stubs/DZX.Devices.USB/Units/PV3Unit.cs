// Stands in for the PV3 handheld behind the DZX WinUSB library: it answers the PV3 driver from the state it keeps.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using DORLATIX.Devices.PV3;
using Google.Protobuf;

namespace DZX.Devices.USB.Units
{
    /// <summary>
    /// A PV3 handheld. In its application (product 0f18) it answers the driver's commands from what
    /// it keeps: its identity, the vehicle it is connected to and the one it is paired to, the ECU
    /// tune it reads and writes, the channel values it is fed, its screen and its production record.
    /// Unlock and factory-reset keys are licence checks: it refuses every key. Jumping to boot
    /// restarts it as its bootloader (product 0f17), which installs a firmware image and restarts
    /// into the application.
    /// </summary>
    public class PV3Unit : UsbUnit
    {
        public const int ScreenWidth = 320, ScreenHeight = 240;

        // Command and result codes of the PV3 USB protocol.
        private const byte GetGuid = 0x01, GetSerialNumber = 0x02, JumpToBoot = 0x03, GetDeviceInfo = 0x04, GetChannelInfo = 0x05,
            GetChannels = 0x06, UpdateProgress = 0x07, UpdateComplete = 0x08, GetStockcode = 0x09, GetUnlockSeed = 0x0A,
            UnlockDevice = 0x0B, GetPairedVehicles = 0x0D, PairToConnectedVehicle = 0x10, GetFactoryResetSeed = 0x11,
            FactoryReset = 0x12, TakeScreenshot = 0x15, SetChannels = 0x16, LogMessage = 0x17, ReadEcu = 0x19,
            TransmitBlob = 0x21, Event = 0x22, RequestFlash = 0xF9, FlashFile = 0xFA, GetVehicleInfo = 0xFB,
            UpdateProductionInfo = 0xFC, SetPairInfo = 0xFD;
        private const byte OK = 0, ErrAdultery = 4, ErrInvalidUnlockKey = 17, ErrSerialExists = 21, ErrNotSupported = 22,
            ErrKeyOff = 23, ErrNotPaired = 33, ErrNeedToPair = 34, ErrInvalidFactoryResetKey = 35;
        private const byte Reading = 5, Writing = 3;
        private const byte MultiPacket = 0xF0;
        private const int PacketSize = 512;

        private readonly object receiveSync = new object();
        private readonly object sendSync = new object();
        private readonly Random random = new Random();
        private MemoryStream incoming;
        private byte incomingCommand;
        private uint incomingLeft;

        public PV3Unit(string serialNumber, Guid guid, Version firmwareVersion, string stockCode)
        {
            SerialNumber = serialNumber;
            Guid = guid;
            FirmwareVersion = firmwareVersion;
            StockCode = stockCode;
        }

        public string SerialNumber { get; }
        public Guid Guid { get; }
        public Version FirmwareVersion { get; }
        public string StockCode { get; }
        public bool InBootloader { get; private set; }

        /// <summary>The vehicle the unit is connected to; null when none (key off).</summary>
        public PV3Vehicle Vehicle { get; set; }

        /// <summary>The vehicle (ECU) the unit is paired to; null when unpaired.</summary>
        public PV3Vehicle Paired { get; set; }

        /// <summary>The screen, RGB565, row by row.</summary>
        public ushort[] Screen { get; } = new ushort[ScreenWidth * ScreenHeight];

        /// <summary>The last channel selection uploaded: its tune compat and its data.</summary>
        public string ChannelSelectionTuneCompat { get; private set; }
        public byte[] ChannelSelection { get; private set; }

        /// <summary>Whether the unit answers the GUID query; a unit that does not lets the host's reads time out.</summary>
        public bool AnswersGuid { get; set; } = true;

        /// <summary>The production record; it is written once.</summary>
        public byte[] ProductionInfo { get; private set; }

        /// <summary>The firmware image last installed by the bootloader.</summary>
        public byte[] Firmware { get; private set; }

        protected override string CurrentPath => string.Format(@"\\?\usb#vid_10b6&pid_{0}#{1}#{{{2}}}",
            InBootloader ? "0f17" : "0f18", SerialNumber, USBDevice.DefaultInterfaceGuid);

        /// <summary>Streams one set of channel values.</summary>
        public void Stream(params (uint Channel, double Value)[] samples)
        {
            var stream = new PV3ChannelStream();
            foreach (var sample in samples)
                stream.Samples.Add(new PV3ChannelSample { ChannelID = sample.Channel, ChannelValue = sample.Value });
            Reply(GetChannels, OK, stream.ToByteArray());
        }

        /// <summary>Sends a line of the unit's diagnostic log.</summary>
        public void Log(string text)
        {
            Reply(LogMessage, OK, Encoding.ASCII.GetBytes(text));
        }

        internal override void Receive(byte[] packet)
        {
            byte command;
            byte[] data;
            lock (receiveSync)
            {
                if (incoming != null)
                {
                    incoming.Write(packet, 3, packet.Length - 3);
                    if (--incomingLeft > 0)
                        return;
                    command = incomingCommand;
                    data = incoming.ToArray();
                    incoming = null;
                }
                else if (packet.Length == 6 && packet[1] == MultiPacket)
                {
                    incomingCommand = packet[0];
                    incomingLeft = BitConverter.ToUInt32(packet, 2);
                    incoming = new MemoryStream();
                    return;
                }
                else
                {
                    command = packet[0];
                    data = packet.Skip(3).ToArray();
                }
            }
            if (!InBootloader)
                Handle(command, data);
        }

        private void Handle(byte command, byte[] data)
        {
            PV3Vehicle vehicle = Vehicle;
            byte result;
            switch (command)
            {
                case GetGuid:
                    if (AnswersGuid)
                        Reply(command, OK, Guid.ToByteArray());
                    break;
                case GetSerialNumber: Reply(command, OK, Encoding.ASCII.GetBytes(SerialNumber)); break;
                case GetStockcode: Reply(command, OK, Encoding.ASCII.GetBytes(StockCode)); break;
                case GetDeviceInfo:
                    Reply(command, OK, new[] { FirmwareVersion.Major, FirmwareVersion.Minor, FirmwareVersion.Build, FirmwareVersion.Revision }
                        .SelectMany(n => BitConverter.GetBytes((ushort)n)).ToArray());
                    break;
                case JumpToBoot: Later(() => Restart(true)); break;
                case GetVehicleInfo: Reply(command, vehicle == null ? ErrKeyOff : OK, vehicle == null ? null : VehicleInfo(vehicle)); break;
                case GetChannelInfo: Reply(command, vehicle == null ? ErrKeyOff : OK, vehicle == null ? null : ChannelInfo(vehicle)); break;
                case GetPairedVehicles: Reply(command, OK, PairedInfo()); break;
                case PairToConnectedVehicle: Reply(command, Pair(vehicle?.Vin, vehicle?.EcuSerialNumber, vehicle?.TuneCompat, vehicle?.ChecksumCompat)); break;
                case SetPairInfo: Reply(command, Pair(Text(data, 0), Text(data, 32), Text(data, 64), Text(data, 96))); break;
                case GetUnlockSeed:
                case GetFactoryResetSeed:
                    var seed = new byte[16];
                    random.NextBytes(seed);
                    Reply(command, OK, seed);
                    break;
                // Unlocking and factory reset are licence checks: every key is refused.
                case UnlockDevice: Reply(command, ErrInvalidUnlockKey); break;
                case FactoryReset: Reply(command, ErrInvalidFactoryResetKey); break;
                case TakeScreenshot: Reply(command, OK, Screen.SelectMany(BitConverter.GetBytes).ToArray()); break;
                case SetChannels:
                    ChannelSelectionTuneCompat = Text(data, 0);
                    ChannelSelection = data.Skip(32).ToArray();
                    Reply(command, OK);
                    break;
                case UpdateProductionInfo:
                    result = ProductionInfo == null ? OK : ErrSerialExists;
                    if (result == OK)
                        ProductionInfo = data;
                    Reply(command, result);
                    break;
                case ReadEcu:
                    if (vehicle == null)
                    {
                        Reply(command, ErrKeyOff, Encoding.ASCII.GetBytes("No vehicle connected"));
                        break;
                    }
                    Reply(command, OK, Encoding.ASCII.GetBytes("Reading ECU"));
                    Later(() => ReadImage(vehicle));
                    break;
                case RequestFlash:
                    // Without data it only asks whether a flash may go ahead; with data it is a whole
                    // write: header size, type, file length, name length, name, then the file.
                    result = FlashAllowed(vehicle);
                    Reply(command, result);
                    if (result == OK && data.Length > 0)
                    {
                        int header = BitConverter.ToInt32(data, 0);
                        string name = Encoding.ASCII.GetString(data, 11, BitConverter.ToUInt16(data, 9));
                        byte[] file = data.Skip(header).Take(BitConverter.ToInt32(data, 5)).ToArray();
                        Later(() => WriteImage(vehicle, file, name));
                    }
                    break;
                case FlashFile:
                    result = FlashAllowed(vehicle);
                    Reply(command, result);
                    if (result == OK)
                        Later(() => WriteImage(vehicle, data, vehicle.EcuImageName));
                    break;
                default: Reply(command, ErrNotSupported); break;
            }
        }

        private byte FlashAllowed(PV3Vehicle vehicle)
        {
            if (vehicle == null)
                return ErrKeyOff;
            if (Paired == null)
                return ErrNeedToPair;
            return Paired.EcuSerialNumber == vehicle.EcuSerialNumber ? OK : ErrNotPaired;
        }

        /// <summary>Pairs to an ECU, or changes the pair details of the ECU it is paired to.</summary>
        private byte Pair(string vin, string ecuSerialNumber, string tuneCompat, string checksumCompat)
        {
            if (ecuSerialNumber == null)
                return ErrKeyOff;
            if (Paired != null && Paired.EcuSerialNumber != ecuSerialNumber)
                return ErrAdultery;
            Paired = new PV3Vehicle { Vin = vin, EcuSerialNumber = ecuSerialNumber, TuneCompat = tuneCompat, ChecksumCompat = checksumCompat };
            return OK;
        }

        private byte[] PairedInfo()
        {
            var info = new PairedInfoStructure();
            if (Paired != null)
            {
                info.Vin = Paired.Vin;
                info.EcuSerialNumber = Paired.EcuSerialNumber;
                info.TuneCompat = Paired.TuneCompat;
                info.ChecksumCompat = Paired.ChecksumCompat;
            }
            using (var stream = new MemoryStream())
            {
                info.WriteDelimitedTo(stream);
                return stream.ToArray();
            }
        }

        private static byte[] ChannelInfo(PV3Vehicle v)
        {
            var list = new PVChannelInfoList();
            foreach (PV3EcuChannel c in v.Channels)
            {
                list.Channels.Add(new PVChannelInfo
                {
                    ChannelID = c.Id, ChannelName = c.Name, GenericUnitType = c.GenericUnit, SpecificUnitType = c.SpecificUnit,
                    Precision = c.Precision, PermissionLevel = c.Permission
                });
            }
            return list.ToByteArray();
        }

        private void ReadImage(PV3Vehicle vehicle)
        {
            byte[] image = vehicle.EcuImage;
            string name = vehicle.EcuImageName;
            Reply(Event, OK, new byte[] { 0 });
            Progress(Reading, image.Length, "Reading ECU");
            Reply(Event, OK, new byte[] { 1 });
            byte[] nameBytes = Encoding.ASCII.GetBytes(name);
            byte[] header = BitConverter.GetBytes(11 + nameBytes.Length).Concat(new byte[] { 1 })
                .Concat(BitConverter.GetBytes(image.Length)).Concat(BitConverter.GetBytes((ushort)nameBytes.Length)).ToArray();
            Reply(TransmitBlob, OK, header.Concat(nameBytes).Concat(image).ToArray());
        }

        private void WriteImage(PV3Vehicle vehicle, byte[] image, string name)
        {
            Reply(Event, OK, new byte[] { 2 });
            Progress(Writing, image.Length, "Writing ECU");
            vehicle.EcuImage = image;
            vehicle.EcuImageName = name;
            Reply(Event, OK, new byte[] { 3 });
        }

        /// <summary>Reports an ECU operation in four steps: operation, bytes done, bytes in all, text.</summary>
        private void Progress(byte operation, int total, string text)
        {
            byte[] textBytes = Encoding.ASCII.GetBytes(text);
            for (int step = 1; step <= 4; step++)
            {
                Thread.Sleep(100);
                Reply(UpdateProgress, OK, new[] { operation }.Concat(BitConverter.GetBytes((uint)(total * step / 4)))
                    .Concat(BitConverter.GetBytes((uint)Math.Max(total, 1))).Concat(BitConverter.GetBytes((ushort)textBytes.Length))
                    .Concat(textBytes).ToArray());
            }
        }

        /// <summary>
        /// The bootloader erases and writes internal and external flash, reports the result and,
        /// after a moment for the host to read it, restarts into the application.
        /// </summary>
        internal override void Download(byte[] data)
        {
            if (!InBootloader)
                base.Download(data);
            Later(() =>
            {
                for (byte step = 0; step < 4; step++)
                {
                    Send(new byte[] { UpdateProgress, step, 0 });
                    Send(new byte[] { UpdateProgress, step, 100 });
                }
                bool ok = data.Length > 0;
                if (ok)
                    Firmware = data;
                Send(new byte[] { UpdateComplete, (byte)(ok ? 0 : 1), 0 });
                if (ok)
                {
                    Thread.Sleep(500);
                    Restart(false);
                }
            });
        }

        internal override void Detach()
        {
            if (!InBootloader)
                base.Detach();
            Later(() => Restart(false));
        }

        private void Restart(bool bootloader)
        {
            Unplug();
            InBootloader = bootloader;
            Plug();
        }

        /// <summary>
        /// Sends a message: one packet (command, result, 0, data) when it fits, otherwise a header
        /// (command, 0xF0, packet count) and packets with 4-byte indexes.
        /// </summary>
        private void Reply(byte command, byte result, byte[] data = null)
        {
            data = data ?? new byte[0];
            lock (sendSync)
            {
                if (data.Length <= PacketSize - 3)
                {
                    Send(new byte[] { command, result, 0 }.Concat(data).ToArray());
                    return;
                }
                int chunk = PacketSize - 6;
                int count = (data.Length + chunk - 1) / chunk;
                Send(new byte[] { command, MultiPacket }.Concat(BitConverter.GetBytes(count)).ToArray());
                for (int i = 0; i < count; i++)
                    Send(new byte[] { command, result }.Concat(BitConverter.GetBytes(i)).Concat(data.Skip(i * chunk).Take(chunk)).ToArray());
            }
        }

        private static string Text(byte[] data, int offset)
        {
            return offset >= data.Length ? "" : Encoding.ASCII.GetString(data, offset, Math.Min(32, data.Length - offset)).TrimEnd('\0');
        }
    }
}
