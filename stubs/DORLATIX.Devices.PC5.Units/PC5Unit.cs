// Stands in for a PC5-family unit (PC5, SFM, IM5, ...): its flash and FRAM, identity (GUID at 0x6100, boot info, firmware info), active errors and live channel values, answering the PC5 drivers' commands over USB (main and boot program) and over CAN.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DORLATIX.Devices.Comms.Can;
using DORLATIX.Devices.Comms.Hid;
using DORLATIX.Devices.Comms.UsbV3;

namespace DORLATIX.Devices.PC5.Units
{
    /// <summary>
    /// A PC5-family unit. Plug it into USB (PlugUsb) and/or put it on a CAN bus (UnitCanBus.Attach);
    /// it then answers from the memory, identity, errors and channel values it keeps. Flash holds
    /// 2 MB at 0 (erased bytes are 0xFF; a write can only clear bits, as in flash), FRAM 32 KB at
    /// 0x80000000. Switching program (run boot/main) or changing the board ID makes it leave USB
    /// and come back, as real units re-enumerate.
    /// </summary>
    public class PC5Unit
    {
        public const int VendorId = 0x10B6;
        public const int BootProductId = 0x503;
        public const uint FramStart = 0x80000000;
        private const int GuidAddress = 0x6100;
        private const int EncryptionNone = 2;

        private readonly object sync = new object();
        private readonly byte[] flash = Enumerable.Repeat((byte)0xFF, 0x200000).ToArray();
        private readonly byte[] fram = new byte[0x8000];
        private readonly byte[] bootInfo;
        private readonly List<uint[]> errors = new List<uint[]>();
        private readonly Dictionary<byte, int> channels = new Dictionary<byte, int>();
        private UsbPort port;
        private int encryption = EncryptionNone;
        private bool passing;
        private uint canPointer;

        /// <param name="bootInfo">The 32-byte system boot info block (board ID in its first 4 bytes).</param>
        public PC5Unit(Guid guid, int productId, byte[] bootInfo, byte canId)
        {
            Guid = guid;
            ProductId = productId;
            this.bootInfo = (byte[])bootInfo.Clone();
            CanId = canId;
            guid.ToByteArray().CopyTo(flash, GuidAddress);
        }

        public Guid Guid { get; }

        public int ProductId { get; }

        public byte CanId { get; }

        public Version FirmwareVersion { get; set; } = new Version(1, 0, 0, 0);

        public int SoftwareCompatibility { get; set; }

        /// <summary>The size in bytes of each live channel's value (by channel ID); without it channels are not answered.</summary>
        public Func<byte, int> ChannelSize { get; set; }

        public bool InBootMode { get; private set; }

        public int BoardId => BitConverter.ToInt32(bootInfo, 0);

        public string UsbPath => string.Format("\\\\?\\hid#vid_{0:x4}&pid_{1:x4}#{2}", VendorId, InBootMode ? BootProductId : ProductId, Guid.ToString("N"));

        internal UnitCanBus Bus { get; set; }

        #region What the test does to the unit

        public void PlugUsb()
        {
            lock (sync)
                port = new UsbPort(this);
            Hid.Attach(port);
        }

        public void UnplugUsb()
        {
            UsbPort old;
            lock (sync)
            {
                old = port;
                port = null;
            }
            if (old != null)
                Hid.Detach(old);
        }

        public byte[] Read(uint address, int count)
        {
            lock (sync)
            {
                byte[] memory = Memory(ref address);
                var data = new byte[count];
                Array.Copy(memory, address, data, 0, count);
                return data;
            }
        }

        /// <summary>Puts bytes in memory as the factory does (flash bytes are set, not ANDed).</summary>
        public void Write(uint address, byte[] data)
        {
            lock (sync)
            {
                byte[] memory = Memory(ref address);
                data.CopyTo(memory, address);
            }
        }

        public void AddError(uint code, uint timestampMs)
        {
            lock (sync)
                errors.Add(new[] { code, timestampMs });
        }

        public int ErrorCount
        {
            get { lock (sync) return errors.Count; }
        }

        public void SetChannel(byte id, int rawValue)
        {
            lock (sync)
                channels[id] = rawValue;
        }

        #endregion

        private byte[] Memory(ref uint address)
        {
            if (address >= FramStart)
            {
                address -= FramStart;
                return fram;
            }
            return flash;
        }

        private bool InRange(uint address, int count)
        {
            uint offset = address;
            byte[] memory = Memory(ref offset);
            return count >= 0 && offset + (long)count <= memory.Length;
        }

        private byte[] ErrorBlock()
        {
            var block = new byte[44];
            block[0] = (byte)Math.Min(errors.Count, 5);
            for (int i = 0; i < block[0]; i++)
            {
                BitConverter.GetBytes(errors[i][0]).CopyTo(block, 4 + i * 8);
                BitConverter.GetBytes(errors[i][1]).CopyTo(block, 8 + i * 8);
            }
            return block;
        }

        private byte[] FirmwareInfo()
        {
            var data = new byte[8];
            data[0] = (byte)Math.Max(0, FirmwareVersion.Revision);
            data[1] = (byte)Math.Max(0, FirmwareVersion.Build);
            data[2] = (byte)FirmwareVersion.Minor;
            data[3] = (byte)FirmwareVersion.Major;
            BitConverter.GetBytes(SoftwareCompatibility).CopyTo(data, 4);
            return data;
        }

        private byte[] ChannelValue(byte id)
        {
            channels.TryGetValue(id, out int value);
            return BitConverter.GetBytes(value).Take(ChannelSize(id)).ToArray();
        }

        /// <summary>Leaves USB and comes back a moment later in the given program, as a real unit re-enumerates.</summary>
        private void Reenumerate(bool boot)
        {
            Task.Run(() =>
            {
                Thread.Sleep(50);
                UnplugUsb();
                InBootMode = boot;
                PlugUsb();
            });
        }

        #region USB

        /// <summary>Answers one USB message; null when the unit gives no answer.</summary>
        private byte[] HandleUsb(UsbV3Message request, List<Frame> toBus)
        {
            byte[] d = request.Data;
            lock (sync)
            {
                switch (request.Command)
                {
                    case 0x03: // read FRAM
                    case 0x06: // read flash
                        {
                            uint address = BitConverter.ToUInt32(d, 0);
                            int count = BitConverter.ToUInt16(d, 4);
                            return InRange(address, count) ? Read(address, count) : new byte[0];
                        }
                    case 0xEA: // boot info
                        return (byte[])bootInfo.Clone();
                }

                if (InBootMode)
                {
                    switch (request.Command)
                    {
                        case 0x21: // run main program
                            Reenumerate(false);
                            return new byte[] { 0 };
                        case 0x22: // write flash
                        case 0x101: // write encrypted flash
                            {
                                uint address = BitConverter.ToUInt32(d, 0);
                                int count = BitConverter.ToUInt16(d, 4);
                                if (address >= FramStart || !InRange(address, count) || (request.Command == 0x101 && encryption != EncryptionNone))
                                    return new byte[] { 1 };
                                for (int i = 0; i < count; i++)
                                    flash[address + i] &= d[6 + i];
                                return new byte[] { 0 };
                            }
                        case 0x23: // erase sector
                            {
                                uint[] sector = FlashSectors.ElementAtOrDefault(d[0]);
                                if (sector == null)
                                    return new byte[] { 1 };
                                for (uint i = 0; i < sector[1]; i++)
                                    flash[sector[0] + i] = 0xFF;
                                return new byte[] { 0 };
                            }
                        case 0x100: // reset hash: the encryption of the flash writes that follow
                            encryption = d[0];
                            return new byte[] { 0 };
                    }
                    return null;
                }

                switch (request.Command)
                {
                    case 0x04: // write FRAM
                        {
                            uint address = BitConverter.ToUInt32(d, 0);
                            int count = BitConverter.ToUInt16(d, 4);
                            if (address < FramStart || !InRange(address, count))
                                return new byte[] { 1 };
                            Array.Copy(d, 6, fram, address - FramStart, count);
                            return new byte[] { 0 };
                        }
                    case 0x05: // channel status
                        return ChannelSize == null ? null : d.SelectMany(ChannelValue).ToArray();
                    case 0x27: // run boot program
                        Reenumerate(true);
                        return null;
                    case 0x30: // set board ID
                        if (!new Guid(d.Take(16).ToArray()).Equals(Guid))
                            return new byte[] { 1 };
                        Array.Copy(d, 16, bootInfo, 0, 4);
                        Reenumerate(false);
                        return new byte[] { 0 };
                    case 0xE8: // active errors
                        return ErrorBlock();
                    case 0xEB: // firmware info
                        return FirmwareInfo();
                    case 0x2100: // CAN pass on/off
                        passing = d[0] != 0;
                        return new byte[] { 0 };
                    case 0x2102: // a frame to pass to the CAN bus
                        {
                            var frame = new Frame(IdentifierSize.Extended) { ID = BitConverter.ToInt32(d, 0), DLC = d[4] };
                            Array.Copy(d, 5, frame.Data, 0, 8);
                            toBus.Add(frame);
                            return null;
                        }
                    case 0x5000: // update device: the unit takes its new settings
                        return new byte[4];
                    case 0x5001: // clear errors
                        errors.Clear();
                        return new byte[4];
                    case 0x5002: // enter and exit edit mode
                    case 0x5003:
                        return new byte[] { 0 };
                }
                return null;
            }
        }

        /// <summary>The flash sectors (address, size) by number, as the PC5 family lays them out.</summary>
        private static readonly uint[][] FlashSectors =
            Enumerable.Range(0, 8).Select(i => new[] { (uint)i * 0x1000, 0x1000u })
            .Concat(Enumerable.Range(1, 14).Select(i => new[] { (uint)i * 0x8000, 0x8000u }))
            .Concat(Enumerable.Range(0, 5).Select(i => new[] { 0x78000u + (uint)i * 0x1000, 0x1000u }))
            .ToArray();

        private class UsbPort : HidDevice
        {
            private readonly PC5Unit unit;

            public UsbPort(PC5Unit unit)
                : base(new HidInfo { Path = unit.UsbPath, VendorId = VendorId, ProductId = unit.InBootMode ? BootProductId : unit.ProductId })
            {
                this.unit = unit;
            }

            public override void Write(byte[] report)
            {
                UsbV3Message request = UsbV3Message.FromBytes(report);
                if (request == null)
                    return;
                var toBus = new List<Frame>();
                byte[] answer = unit.HandleUsb(request, toBus);
                if (answer != null)
                    Send(new UsbV3Message { Route = request.Route, Command = request.Command, Data = answer }.ToBytes());
                foreach (Frame frame in toBus)
                    unit.PassToBus(frame);
            }

            public void Pass(Frame frame)
            {
                var message = new UsbV3Message(13) { Route = 0, Command = 0x2102 };
                BitConverter.GetBytes(frame.ID).CopyTo(message.Data, 0);
                message.Data[4] = frame.DLC;
                frame.Data.CopyTo(message.Data, 5);
                Send(message.ToBytes());
            }
        }

        #endregion

        #region CAN

        /// <summary>A frame from the PC through the unit's USB CAN pass: for the unit itself, or for the bus.</summary>
        private void PassToBus(Frame frame)
        {
            if (AddressedToMe(frame))
            {
                foreach (Frame reply in HandleCan(frame))
                    OnBusFrame(reply);
            }
            else
                Bus?.Put(frame, this);
        }

        /// <summary>A frame another unit or the PC put on the bus: passed to USB if passing is on, answered if it is a request to this unit.</summary>
        internal void OnBusFrame(Frame frame)
        {
            UsbPort usb;
            lock (sync)
                usb = passing ? port : null;
            usb?.Pass(frame);
        }

        internal bool AddressedToMe(Frame frame)
        {
            return ((frame.ID >> 20) & 0x1FF) == CanId && (frame.ID & 0x1000) == 0;
        }

        internal Frame Heartbeat()
        {
            return Reply(0, 8);
        }

        private Frame Reply(int command, int dlc)
        {
            return new Frame(IdentifierSize.Extended) { ID = (CanId << 20) | 0x1000 | command, DLC = (byte)dlc };
        }

        /// <summary>Answers a CAN request addressed to the unit.</summary>
        internal List<Frame> HandleCan(Frame request)
        {
            int command = request.ID & 0x7FF;
            byte[] d = request.Data;
            var replies = new List<Frame>();
            lock (sync)
            {
                if (InBootMode)
                    return replies;
                switch (command)
                {
                    case 0x21: // channel values, one frame per channel
                        if (ChannelSize != null)
                        {
                            for (int i = 0; i < request.DLC; i++)
                            {
                                byte[] value = ChannelValue(d[i]);
                                Frame reply = Reply(command, 1 + value.Length);
                                reply.Data[0] = d[i];
                                value.CopyTo(reply.Data, 1);
                                replies.Add(reply);
                            }
                        }
                        break;
                    case 0x30:
                        replies.Add(WithData(Reply(command, 8), FirmwareInfo(), 0));
                        break;
                    case 0x31: // enter and exit edit mode, update device
                    case 0x32:
                    case 0x34:
                        replies.Add(Reply(command, 0));
                        break;
                    case 0x33:
                        errors.Clear();
                        replies.Add(Reply(command, 0));
                        break;
                    case 0x102: // read FRAM (offset from its start)
                    case 0x103: // read flash
                        {
                            uint address = BitConverter.ToUInt32(d, 0) + (command == 0x102 ? FramStart : 0);
                            int count = BitConverter.ToUInt16(d, 4);
                            if (!InRange(address, count))
                                break;
                            byte[] data = Read(address, count);
                            for (int offset = 0; offset < count; offset += 8)
                                replies.Add(WithData(Reply(command, 8), data, offset));
                        }
                        break;
                    case 0x104: // set the FRAM write pointer
                        canPointer = BitConverter.ToUInt32(d, 0);
                        replies.Add(WithData(Reply(command, 4), BitConverter.GetBytes(canPointer), 0));
                        break;
                    case 0x106: // write FRAM at the pointer
                        if (canPointer + request.DLC > fram.Length)
                        {
                            replies.Add(Reply(command | 0x800, 0));
                            break;
                        }
                        Array.Copy(d, 0, fram, canPointer, request.DLC);
                        canPointer += request.DLC;
                        replies.Add(WithData(Reply(command, 4), BitConverter.GetBytes(canPointer), 0));
                        break;
                    case 0x110:
                    case 0x111:
                    case 0x112:
                    case 0x113:
                        replies.Add(WithData(Reply(command, 8), bootInfo, (command - 0x110) * 8));
                        break;
                    case 0x115:
                        replies.Add(WithData(Reply(command, 4), ErrorBlock(), 0));
                        break;
                    case 0x116:
                    case 0x117:
                    case 0x118:
                    case 0x119:
                    case 0x11A:
                        replies.Add(WithData(Reply(command, 8), ErrorBlock(), 4 + (command - 0x116) * 8));
                        break;
                }
            }
            return replies;
        }

        private static Frame WithData(Frame frame, byte[] data, int offset)
        {
            Array.Copy(data, offset, frame.Data, 0, Math.Min(8, data.Length - offset));
            return frame;
        }

        #endregion
    }
}
