/*
 * Serves every memory read and write from a MemoryImage held in memory instead of from hardware.
 * Boot info is a fixed layout for the supplied board ID, and erasing a sector fills 4096 bytes
 * with 0xFF. Edit, update and error-clear calls succeed without doing anything, while all
 * streaming calls throw NotSupportedException. Progress, when a delegate is given, is reported
 * once at 100 after the work is done.
 */
using System;
using System.Collections.Generic;

using DORLATIX.Design.Delegates;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.Memory;
using DORLATIX.Devices.PC5.Configs;



namespace DORLATIX.Devices.PC5.Drivers
{
    public class BaseMemDriver : BaseDriver
    {
        
        /// <summary>
        /// All reads and writes go to this image; the driver holds no other memory state.
        /// </summary>
        private MemoryImage Image;
        private readonly BoardID boardID;

        public BaseMemDriver(IDevice device, MemoryImage image, BoardID bID)
            : base(device, "MemoryImage")
        {
            Image = image;
            boardID = bID;
            ExpirationTime = Int32.MaxValue;
            // The image stands for a unit running its main application (a C3 network counts it).
            DriverMode = DeviceDriverMode.Main;
        }

        public override byte[] ReadMemory(uint address, int count,	ProgressDelegate progressDelegate)
        {
            // The whole range is read in one call, so progress goes straight to 100 with no
            // intermediate steps.
            byte[] data = Image.Read(address, Convert.ToUInt32(count));

            if (progressDelegate != null)
            {
                progressDelegate(100, "Done.");
            }
            return(data);
        }

        public override List<byte[]> ReadMemory(List<uint> addresses, List<int> counts, ProgressDelegate progressDelegate)
        {
            // Addresses and counts are paired by index; lists of unequal length throw before
            // anything is read, and two empty lists give an empty result.
            if (addresses.Count == counts.Count)
            {
                var datas = new List<byte[]>(addresses.Count);

                for (int i = 0; i < addresses.Count; i++)
                {
                    uint address = addresses[i];
                    uint count = Convert.ToUInt32(counts[i]);
                    byte[] data = Image.Read(address, count);
                    datas.Add(data);
                }

                if (progressDelegate != null)
                {
                    progressDelegate(100, "Done.");
                }
                return datas;
            }
            throw new DriverException("Read: number of addresses not the same as counts.");
        }

        /// <summary>
        /// This is not an override; each write goes to the image in array order, and the encrypted
        /// flag is not consulted here.
        /// </summary>
        public void WriteMemory(MemoryWrite[] writes, bool encrypted, ProgressDelegate progressDelegate)
        {
            foreach (MemoryWrite write in writes)
            {
                Image.Write(write.Address, write.Data, true);
            }
            if (progressDelegate != null)
            {
                progressDelegate(100, "Done.");
            }
        }

        public override void WriteFram(uint address, byte[] data)
        {
            Image.Write(address, data, true);
            return;
        }

        /// <summary>
        /// Only plain data can be written; an encrypted write throws before any progress is
        /// reported.
        /// </summary>
        public override void WriteFlash(uint address, byte[] data, bool encrypted, ProgressDelegate progressDelegate)
        {
            if (!encrypted)
            {
                Image.Write(address, data, true);
            }
            else
            {
                throw new NotSupportedException();
            }
            if (progressDelegate != null)
            {
                progressDelegate(100, "Done.");
            }
        }

        /// <summary>
        /// FramSize is 8192*4 = 32768, ConfigurationAddress 20480 is the start of 4096-byte sector
        /// 5, MainAppStartAddress 163840 is sector 40, and MainAppEndAddress 511999 is FlashSize
        /// minus one.
        /// </summary>
        public override SystemBootInfo ReadSystemBootInfo()
        {
            return new SystemBootInfo
                       {
                           BoardID = boardID,
                           HardwareVersion = 0,
                           BootloaderVersion = new Version(),
                           FlashSize = 512000,
                           FramSize = 8192 * 4,
                           ConfigurationAddress = 20480,
                           MainAppStartAddress = 163840,
                           MainAppEndAddress = 511999
                       };
        }

        /// <summary>
        /// Mimics a flash erase by overwriting sectorNum*4096 with 4096 bytes of 0xFF; sector 40,
        /// for example, starts at 163840, the main app start reported above.
        /// </summary>
        public override bool EraseFlashSector(int sectorNum)
        {
            var data = new byte[4096];
            for (int i = 0; i < data.Length; i++)
                data[i] = 0xFF;

            Image.Write((uint)(sectorNum * 4096), data, true);
            return (true);
        }

        /// <summary>
        /// Edit mode, update and clearing errors have nothing to act on in an image, so each one
        /// just reports success.
        /// </summary>
        public override bool EnterEditMode()    
        {
            return (true);
        }

        public override bool ExitEditMode()     
        {
            return (true);
        }

        public override bool UpdateDevice()     
        {
            return (true);
        }

        public override bool ClearErrors()
        {
            return (true);
        }

        // An image has no live data to stream.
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

    }
}
