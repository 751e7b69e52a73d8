/*
 * Declares the common driver surface for PC5 devices. Most operations are virtual members that
 * throw NotSupportedException, so a concrete driver overrides only what its connection and
 * firmware mode support, and the four stream members are abstract and must be implemented.
 * WriteMemory checks and splits each write between the FRAM and FLASH hooks. ReadGuid,
 * ReadManufacturing and ReadDefaultAddress read fixed addresses through the single-range
 * ReadMemory, so they work only when a derived driver overrides it.
 */
using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.Memory;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.PC5.Configs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Devices.PC5.Drivers
{
    /// <summary>
    /// 
    /// </summary>
    public abstract class BaseDriver : ExpiringDeviceDriver
    {
        /// <summary>
        /// 
        /// </summary>
        public const ushort STREAM_0_ID = 16;
        /// <summary>
        /// 
        /// </summary>
        public const ushort STREAM_1_ID = 17;
        /// <summary>
        /// 
        /// </summary>
        /// <param name="device"></param>
        /// <param name="path"></param>
        public BaseDriver(IDevice device, string path) : base(device, path)
        {
        }

        #region Methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="address"></param>
        /// <param name="count"></param>
        /// <param name="progressDelegate"></param>
        /// <returns></returns>
        public virtual byte[] ReadMemory(uint address, int count, ProgressDelegate progressDelegate)
        {
            // Throws until a derived driver overrides it; ReadGuid, ReadManufacturing and
            // ReadDefaultAddress call this overload and fail with NotSupportedException without an
            // override.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="addresses"></param>
        /// <param name="counts"></param>
        /// <param name="progressDelegate"></param>
        public virtual List<byte[]> ReadMemory(List<uint> addresses, List<int> counts, ProgressDelegate progressDelegate)
        {
            // Batch form that pairs each address with the count at the same index; like the
            // single-range overload, it must be overridden to be usable.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="writes"></param>
        /// <param name="encrypted"></param>
        /// <param name="progressDelegate"></param>
        public void WriteMemory(MemoryWrite[] writes, bool encrypted, ProgressDelegate progressDelegate)
        {
            // Writes run in array order and each is checked just before it is issued, so an
            // invalid entry throws only after every earlier entry has already been written.
            for (int idx = 0; idx < writes.Length; idx++)
            {
                // FRAM is the 32 KiB window 0x80000000 to 0x80007FFF; this test comes first
                // because those addresses are also far outside the FLASH window.
                if (writes[idx].Address >= 0x80000000u && writes[idx].Address < 0x80008000u)
                {
                    // The sum is done in long so a uint address plus length cannot wrap past zero.
                    // Example: 0x80007FF0 with 16 bytes ends exactly at 0x80008000 and is
                    // accepted, while 17 bytes is rejected.
                    if (((long)writes[idx].Address + writes[idx].Data.Length) <= 0x80008000L)
                    {
                        WriteFram(writes[idx].Address, writes[idx].Data);
                    }
                    else
                    {
                        //The memory write will access an invalid address.
                        throw new DriverException(DisplayName, "WriteMemory", "The specified write length causes invalid device FRAM address access");
                    }
                }
                else if (writes[idx].Address >= 0u && writes[idx].Address < 0x200000u)
                {
                    // FLASH covers 0 up to 0x1FFFFF (2 MiB); a write may end exactly at 0x200000.
                    // Example: 0x1FFF00 with 256 bytes passes, and with 257 bytes it throws.
                    if (((long)writes[idx].Address + writes[idx].Data.Length) <= 0x200000L)
                    {
                        // Only FLASH writes receive the encrypted flag and progress callback; FRAM
                        // writes are given just the address and data.
                        WriteFlash(writes[idx].Address, writes[idx].Data, encrypted, progressDelegate);
                    }
                    else
                    {
                        //The memory write will access an invalid address.
                        throw new DriverException(DisplayName, "WriteMemory", "The specified write length causes invalid device FLASH address access");
                    }
                }
                else
                {
                    //The memory address isn't supported.
                    throw new DriverException(DisplayName, "WriteMemory", "The specified address is invalid");
                }

            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        public virtual void WriteFram(uint address, byte[] data)
        {
            // Hook called by WriteMemory after the FRAM range check, so an override receives only
            // writes that fit inside 0x80000000 to 0x80008000.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <param name="encrypted"></param>
        /// <param name="progressDelegate"></param>
        public virtual void WriteFlash(uint address, byte[] data, bool encrypted, ProgressDelegate progressDelegate)
        {
            // Hook called by WriteMemory after the FLASH range check; without an override, any
            // FLASH write through WriteMemory throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public virtual DeviceChannelStatus[] GetChannelStatus(DeviceChannelID[] ids)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        public virtual void RunBootApplication()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        public virtual void RunMainApplication()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="encryptionType"></param>
        /// <returns></returns>
        public virtual bool ResetHashCode(int encryptionType)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sectorNum"></param>
        /// <returns></returns>
        public virtual bool EraseFlashSector(int sectorNum)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual SystemBootInfo ReadSystemBootInfo()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual Guid ReadGuid()
        {
            // The loop condition is a post-increment compare, so the body runs with tries at 0, 1,
            // 2 and 3, which gives at most four pairs of reads.
            int tries = 0;
            Guid retVal = Guid.Empty;
            byte[] data1;
            byte[] data2;
            do
            {
                // The same 16 bytes are read twice and accepted only if both reads match, which
                // filters out a corrupted read; Guid(byte[]) requires exactly 16 bytes.
                data1 = ReadMemory(0x6100, 16, null);
                data2 = ReadMemory(0x6100, 16, null);
                if (data1.SequenceEqual(data2))
                {
                    retVal = new Guid(data1);
                    return retVal;
                }
            } while (tries++ < 3);
            // Reached only after four read pairs in a row have disagreed.
            throw new DriverException("Unable to consistently read device GUID. Check communication.");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual bool SetBoardId(Guid guid, byte id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual FirmwareInfo ReadFirmwareInfo()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual bool EnterEditMode()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual bool ExitEditMode()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual bool UpdateDevice()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual byte[] GetActiveErrorList()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual bool ClearErrors()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="config"></param>
        /// <param name="streamID"></param>
        /// <returns></returns>
        public abstract bool WriteStreamConfig(PCVStreamConfig config, StreamID streamID);

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public abstract bool SuspendStreaming(StreamID streamID);

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public abstract bool ResumeStreaming(StreamID streamID);

        /// <summary>
        /// 
        /// </summary>
        /// <param name="streamID"></param>
        /// <param name="configWasRead"></param>
        /// <param name="config"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public abstract bool ReadStreamConfig(StreamID streamID, out bool configWasRead, out PCVStreamConfig config, out StreamStatus status);

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public byte[] ReadManufacturing()
        {
            // The 56-byte result is laid out as 24 bytes from 0x20000 at offsets 0 to 23, followed
            // by 32 bytes from 0x6100 at offsets 24 to 55.
            byte[] retVal = new byte[56];
            ReadMemory(0x20000, 24, null).CopyTo(retVal, 0);
            // 0x6100 is the address ReadGuid uses, so result bytes 24 to 39 are the same 16 bytes
            // that ReadGuid turns into the device GUID.
            ReadMemory(0x6100, 32, null).CopyTo(retVal, 24);
            return retVal;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public byte[] ReadDefaultAddress()
        {
            // Returns 24 bytes read once from 0x5000, with no repeat-and-compare check like the
            // one ReadGuid does.
            return ReadMemory(0x5000, 24, null);
        }

        #endregion

        /// <summary>
        /// 
        /// </summary>
        protected override void OnDisposingManaged()
        {
            // BaseMainUsbDriver's override calls this first, then removes its message handler and
            // disposes its CAN pass-through.
            base.OnDisposingManaged();
        }
    }
}
