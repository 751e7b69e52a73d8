/*
 * Talks to a PC5-family unit over a UsbV3 link that it creates from the device path and disposes
 * with the driver. Reads are cut into requests of at most 475 bytes; each goes through Exchange
 * with a wait argument of 500 inside Retry, and the replies are copied into one result array. FRAM
 * and flash writes are cut the same way and passed block by block to WriteFramMemory and
 * WriteFlashMemory. Both throw NotSupportedException here, so a subclass must override the one its
 * program supports. The streaming members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Comms.UsbV3;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Localization;

namespace DORLATIX.Devices.PC5.Drivers
{
    /// <summary>
    /// The USB link to a PC5-family unit, in its main or its boot program: memory reads, boot info,
    /// and memory writes cut into the sizes the program takes, over the version 3 USB protocol.
    /// A read asks for the address (4 bytes) and length (2 bytes) and gets the bytes back; FRAM is
    /// addressed from 0x80000000 as on the unit.
    /// </summary>
    public abstract class BaseUsbDriver : BaseDriver
    {
        /// <summary>
        /// Bytes per read request; a read of 1000 bytes goes out as 475, 475 and 50.
        /// </summary>
        private const int MaxReadLength = 475;
        private const int MaxFramWriteLength = 475;
        /// <summary>
        /// Flash is written in blocks of up to 4096 bytes, FRAM in blocks of up to 475.
        /// </summary>
        private const int MaxFlashWriteLength = 4096;

        protected BaseUsbDriver(IDevice device, string path)
            : base(device, path)
        {
            Communication = new UsbV3(path);
        }

        public UsbV3 Communication { get; }

        public override byte[] ReadMemory(uint address, int count, ProgressDelegate progressDelegate)
        {
            var data = new byte[count];
            for (int offset = 0; offset < count; offset += MaxReadLength)
            {
                // Progress is the percentage of bytes requested before this block. A count of zero
                // skips the loop entirely, so no division by zero occurs.
                progressDelegate?.Invoke(offset * 100 / count, "Reading Memory".Localize());
                int length = Math.Min(MaxReadLength, count - offset);
                var request = new UsbV3Message(6);
                request.Route = UsbV3Message.RandomRoute();
                uint blockAddress = address + (uint)offset;
                // The command is chosen per block from its start address: at or above the FRAM
                // start it is a FRAM read, below it a flash read.
                request.Command = (short)(blockAddress >= PC5DeviceMemoryRegions.PC5FRAMAddressRangedStartAddress ? MainUsbCommand.ReadFram : MainUsbCommand.ReadFlash);
                BitConverter.GetBytes(blockAddress).CopyTo(request.Data, 0);
                BitConverter.GetBytes((ushort)length).CopyTo(request.Data, 4);
                // The same request object, route included, is sent again on each try. A missing
                // reply, or one whose length is not exactly this block's length, throws inside the
                // retried code.
                Retry(3, delegate
                {
                    UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request), 500);
                    if (response == null)
                        throw new DriverException(DisplayName, "ReadMemory", "No response from device");
                    if (response.DataLength != length)
                        throw new DriverException(DisplayName, "ReadMemory", "Invalid response length from device");
                    // The offset places the block where it belongs in the result, so the blocks
                    // fill data end to end.
                    response.Data.CopyTo(data, offset);
                });
            }
            progressDelegate?.Invoke(100, "Done.");
            return data;
        }

        public override List<byte[]> ReadMemory(List<uint> addresses, List<int> counts, ProgressDelegate progressDelegate)
        {
            // Addresses and counts are paired by index, so unequal lists throw before anything is
            // read.
            if (addresses.Count != counts.Count)
                throw new DriverException("Read: number of addresses not the same as counts.");
            var datas = new List<byte[]>(addresses.Count);
            for (int i = 0; i < addresses.Count; i++)
                datas.Add(ReadMemory(addresses[i], counts[i], null));
            progressDelegate?.Invoke(100, "Done.");
            return datas;
        }

        public override SystemBootInfo ReadSystemBootInfo()
        {
            var info = new SystemBootInfo();
            var request = new UsbV3Message();
            request.Route = UsbV3Message.RandomRoute();
            request.Command = (short)MainUsbCommand.GetBootInfo;
            Retry(3, delegate
            {
                UsbV3Message response = Communication.Exchange(request, new UsbV3ListenerKey(request), 500);
                if (response == null)
                    throw new DriverException(DisplayName, "ReadSystemBootInfo", "No response from device");
                // Boot info is accepted only when the reply carries exactly 32 bytes.
                if (response.DataLength != 32)
                    throw new DriverException(DisplayName, "ReadSystemBootInfo", "Invalid response length from device");
                info.DeserializeBinary(response.Data);
            });
            return info;
        }

        public override void WriteFram(uint address, byte[] data)
        {
            // No progress is reported for FRAM, and an empty array writes nothing.
            for (int offset = 0; offset < data.Length; offset += MaxFramWriteLength)
                WriteFramMemory(address + (uint)offset, Slice(data, offset, MaxFramWriteLength));
        }

        public override void WriteFlash(uint address, byte[] data, bool encrypted, ProgressDelegate progressDelegate)
        {
            for (int offset = 0; offset < data.Length; offset += MaxFlashWriteLength)
            {
                // Progress is the share already written: 10000 bytes report 0, 40 and 81 percent
                // before the blocks at offsets 0, 4096 and 8192.
                progressDelegate?.Invoke(offset * 100 / data.Length, "Writing Flash".Localize());
                WriteFlashMemory(address + (uint)offset, Slice(data, offset, MaxFlashWriteLength), encrypted);
            }
            progressDelegate?.Invoke(100, "Done.");
        }

        private static byte[] Slice(byte[] data, int offset, int maxLength)
        {
            // The last block is shorter: 10000 bytes sliced at offset 8192 with a maximum of 4096
            // give 1808 bytes.
            var part = new byte[Math.Min(maxLength, data.Length - offset)];
            Array.Copy(data, offset, part, 0, part.Length);
            return part;
        }

        /// <summary>Writes at most one message's worth of FRAM; only the main program can.</summary>
        protected virtual void WriteFramMemory(uint address, byte[] data)
        {
            throw new NotSupportedException();
        }

        /// <summary>Writes at most one message's worth of flash; only the boot program can.</summary>
        protected virtual void WriteFlashMemory(uint address, byte[] data, bool encrypted)
        {
            throw new NotSupportedException();
        }

        public override bool WriteStreamConfig(PCVStreamConfig config, StreamID streamID)
        {
            throw new NotSupportedException();
        }

        public override bool ReadStreamConfig(StreamID streamID, out bool configWasRead, out PCVStreamConfig config, out StreamStatus status)
        {
            throw new NotSupportedException();
        }

        public override bool SuspendStreaming(StreamID streamID)
        {
            throw new NotSupportedException();
        }

        public override bool ResumeStreaming(StreamID streamID)
        {
            throw new NotSupportedException();
        }

        protected override void OnDisposingManaged()
        {
            // The base class is cleaned up first, then the USB link this driver created.
            base.OnDisposingManaged();
            Communication.Dispose();
        }
    }
}
