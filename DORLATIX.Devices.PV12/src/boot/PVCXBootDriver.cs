/*
 * Drives the unit's bootloader over HID. Each message goes out as one output report, and replies
 * come back through the port's reader event, which parses them into a bounded queue that the
 * command methods drain. Connect must run once before any command: it opens the port, hooks that
 * event and reads the GUID and running program from a feature report. InstallFirmware chains the
 * private commands: reset the hash pointer, erase a fixed flash range sector by sector, write and
 * flash the image in 0x1000-byte chunks with retries, then send the unit to its application. A
 * reply is matched only by its command byte, and replies for other commands seen while waiting are
 * dropped.
 */
using DORLATIX.Diagnostics;
using DORLATIX.Devices.DFU;
using DORLATIX.Reflash;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using DORLATIX.Devices.Comms.Hid;
using DORLATIX.Devices.Drivers;
using DORLATIX.Design.Delegates;
using DORLATIX.Utils;

namespace DORLATIX.Devices.PV12.boot
{
    public class PVCXBootDriver : DeviceDriver
    {
        /// <summary>
        /// Flash below this address uses 0x1000-byte sectors and flash at or above it uses
        /// 0x8000-byte sectors. EraseMemory enforces the split and InstallFirmware's erase loop
        /// follows it.
        /// </summary>
        private const uint SECTOR_SIZE_CHANGE_ADDR = 0xFFFF;
        private const uint SMALL_SECTOR_SIZE = 0x1000;
        private const uint LARGE_SECTOR_SIZE = 0x8000;

        /// <summary>
        /// How long each wait for a reply lasts with no report arriving, and the pause after each
        /// jump command.
        /// </summary>
        private const int TIMEOUT = 1000; //ms

        private HidPort port;

        /// <summary>
        /// Filled by Reader_ReportReceived and drained by the command methods. At its capacity of
        /// 1024, a further Add blocks until a message is taken.
        /// </summary>
        private BlockingCollection<USBMessage> messageQueue = new BlockingCollection<USBMessage>(1024);

        public PVCXBootDriver(PVCXBootDevice device, String path)
            : base(device, path)
        {
        }

        /// <summary>
        /// Wraps the message in a full 64-byte report (see USBMessage.ToBytes) and hands it to the
        /// port's writer. The port must already be open, so Connect has to have run.
        /// </summary>
        private void WriteMessage(USBMessage message)
        {
            byte[] buf = message.ToBytes();
            HidReport rep = new HidReport();
            rep.Data = buf;
            port.Writer.Write(rep);
        }

        /// <summary>
        /// Same as the other overload, but the report is len bytes long and the payload is cut to
        /// len minus 3 bytes.
        /// </summary>
        private void WriteMessage(USBMessage message, int len)
        {
            byte[] buf = message.ToBytes(len);
            HidReport rep = new HidReport();
            rep.Data = buf;
            port.Writer.Write(rep);
        }

        #region Driver Commands

        public Guid Guid { get; private set; }

        /// <summary>
        /// Reads feature report 2 straight from the device path instead of through the queue, and
        /// parses it into the unit's hardware info. Returns null when the read fails.
        /// </summary>
        public PVCXBootDeviceHardwareInfo ReadInfo()
        {
            PVCXBootDeviceHardwareInfo info = null;

            // The first byte selects report 2, as HID feature requests need; the buffer is sized
            // to the port's report size.
            byte[] buf = new byte[port.Writer.ReportSize];
            buf[0] = (byte)0x02;
            if (Hid.GetFeature(Path, buf))
            {
                info = PVCXBootDeviceHardwareInfo.FromBytes(buf);
            }

            return info;
        }

        /// <summary>
        /// Sends the encryption type as one byte. Returns the first data byte of the matching
        /// reply, or ERR_NO_RESPONSE when the queue stays empty for a full second before such a
        /// reply appears.
        /// </summary>
        internal DeviceResponse ResetHashPointer(EncryptionType type)
        {
            DeviceResponse result = DeviceResponse.ERR_NO_RESPONSE;

            USBMessage message = new USBMessage(DeviceCommand.ResetHashPointer, 1);
            message.Data[0] = (byte)type;

            WriteMessage(message);

            USBMessage rsp;
            // Each TryTake waits up to TIMEOUT. Any report keeps the loop going and non-matching
            // ones are discarded, so a stream of unrelated replies extends the wait.
            while (messageQueue.TryTake(out rsp, TIMEOUT))
            {
                if (rsp.Command == DeviceCommand.ResetHashPointer)
                {
                    result = (DeviceResponse)rsp.Data[0];
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Erases one sector. The size must match the region: 0x3000 needs 0x1000 and 0x10000 needs
        /// 0x8000. Otherwise ArgumentException is thrown before anything is sent.
        /// </summary>
        public DeviceResponse EraseMemory(int addr, int size)
        {
            DeviceResponse result = DeviceResponse.ERR_NO_RESPONSE;

            if (addr < SECTOR_SIZE_CHANGE_ADDR && size != (int)SMALL_SECTOR_SIZE)
                throw new ArgumentException(String.Format("Memory below 0x{0:X} must be erased in {1:X} byte chunks.", SECTOR_SIZE_CHANGE_ADDR, SMALL_SECTOR_SIZE));
            if (addr >= SECTOR_SIZE_CHANGE_ADDR && size != (int)LARGE_SECTOR_SIZE)
                throw new ArgumentException(String.Format("Memory above 0x{0:X} must be erased in {1:X} byte chunks.", SECTOR_SIZE_CHANGE_ADDR, LARGE_SECTOR_SIZE));

            // Payload bytes 0-3 hold the address and bytes 4-7 the size, each in BitConverter's
            // byte order.
            USBMessage message = new USBMessage(DeviceCommand.EraseMemory, 8);
            BitConverter.GetBytes((UInt32)addr).CopyTo(message.Data, 0);
            BitConverter.GetBytes((UInt32)size).CopyTo(message.Data, 4);
            WriteMessage(message);

            USBMessage rsp;
            while (messageQueue.TryTake(out rsp, TIMEOUT))
            {
                if (rsp.Command == DeviceCommand.EraseMemory)
                {
                    result = (DeviceResponse)rsp.Data[0];
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Sends count bytes of data, starting at index, into the device's RAM buffer in pieces of
        /// up to 61 bytes (USBMessage.MaxSize), each acknowledged before the next. A piece that
        /// gets a non-OK reply or no reply is sent again. Three failed sends of the same piece in a
        /// row end the loop; an OK resets that count. The last response is returned, so OK means
        /// every piece was accepted; with count 0 nothing is sent and ERR_NO_RESPONSE is returned.
        /// Example: 4096 bytes take 67 full pieces and a last one of 9 bytes.
        /// </summary>
        private DeviceResponse WriteBuffer(byte[] data, int index, int count)
        {
            DeviceResponse result = DeviceResponse.ERR_NO_RESPONSE;
            int countWritten = 0; // cumulative

            int failures = 0;
            // The post-increment counts an attempt before it is made, so attempts run while
            // failures is 0, 1 or 2.
            while (countWritten < count && failures++ < 3)
            {
                int len = (count - countWritten);
                if (len > USBMessage.MaxSize)
                    len = USBMessage.MaxSize;

                USBMessage message = new USBMessage(DeviceCommand.WriteBuffer, (uint)len);
                Buffer.BlockCopy(data, index+countWritten, message.Data, 0, len);
                WriteMessage(message);
                // Reset on each attempt, so a timed-out piece reports no response rather than the
                // previous piece's OK.
                result = DeviceResponse.ERR_NO_RESPONSE;

                USBMessage rsp;
                while (messageQueue.TryTake(out rsp, TIMEOUT))
                {
                    if (rsp.Command == DeviceCommand.WriteBuffer)
                    {
                        DeviceResponse tmp = (DeviceResponse)rsp.Data[0];
                        if (tmp == DeviceResponse.OK)
                        {
                            countWritten += len;
                            result = DeviceResponse.OK;
                            failures = 0;
                            break;
                        }

                        // otherwise keep on trying
                        result = tmp;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Asks the device to program its buffer into flash at addr, sent as four bytes in
        /// BitConverter order. Returns the reply's status, or ERR_NO_RESPONSE after a second
        /// without a matching report.
        /// </summary>
        private DeviceResponse FlashBuffer(int addr)
        {
            DeviceResponse result = DeviceResponse.ERR_NO_RESPONSE;

            USBMessage message = new USBMessage(DeviceCommand.FlashBuffer, 4);
            BitConverter.GetBytes(addr).CopyTo(message.Data, 0);
            WriteMessage(message);

            USBMessage rsp;
            while (messageQueue.TryTake(out rsp, TIMEOUT))
            {
                if (rsp.Command == DeviceCommand.FlashBuffer)
                {
                    result = (DeviceResponse)rsp.Data[0];
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Empties the device's buffer with a payload-free command. InstallFirmware sends it before
        /// retrying a chunk whose write or flash failed.
        /// </summary>
        private DeviceResponse ClearBuffer()
        {
            DeviceResponse result = DeviceResponse.ERR_NO_RESPONSE;

            USBMessage message = new USBMessage(DeviceCommand.ClearBuffer, 0);
            WriteMessage(message);

            USBMessage rsp;
            while (messageQueue.TryTake(out rsp, TIMEOUT))
            {
                if (rsp.Command == DeviceCommand.ClearBuffer)
                {
                    result = (DeviceResponse)rsp.Data[0];
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes data from index (at most 0x1000 bytes, as InstallFirmware passes) into the device
        /// buffer with WriteBuffer, then has FlashBuffer program it at addr. The first failure
        /// stops the sequence and is returned, so OK means both steps succeeded. With count 0
        /// nothing is sent and OK is returned.
        /// </summary>
        public DeviceResponse WriteMemory(int addr, byte[] data, int index, int count)
        {
            DeviceResponse firstError = DeviceResponse.OK, failingResponse = DeviceResponse.OK;
            for (int i = 0; i < count; i += count)
            {
                int size = (count - i);
                if (size > (int)SMALL_SECTOR_SIZE)
                    size = (int)SMALL_SECTOR_SIZE;

                // Load data into the buffer
                failingResponse = WriteBuffer(data, index+i, size);
                if (failingResponse != DeviceResponse.OK)
                {
                    if (firstError == DeviceResponse.OK)
                        firstError = failingResponse;

                    break;
                }

                // Flash data from buffer to memory
                failingResponse = FlashBuffer(addr+i);
                if (failingResponse != DeviceResponse.OK)
                {
                    if (firstError == DeviceResponse.OK)
                        firstError = failingResponse;

                    break;
                }
            }
            return firstError;
        }

        /// <summary>
        /// Sends the unit to its application. The provider is told the GUID first, so if the unit
        /// shows up again in its bootloader it is sent on instead of being given a driver.
        /// ExecuteUser is then repeated about once a second, up to ten times, while the device
        /// reports itself connected; no reply is awaited.
        /// </summary>
        public void ExecuteUserApp()
        {
            PVCXBootProvider provider = DeviceService.GetProviders().OfType<PVCXBootProvider>().FirstOrDefault();
            provider.RegisterMainAppRequest(Guid);

            Thread.Sleep(500); // let the device get in receive mode

            // It's a power-up operation, it can be attempted as many times as we want until the device resets
            try
            {
                for (int i = 0; Device.Connected && i < 10; i++)
                {
                    if (i > 0)
                        Logger.WriteLine("Attempting PVCX jump to main {0}", i);
                    USBMessage message = new USBMessage(DeviceCommand.ExecuteUser, 0);
                    WriteMessage(message);
                    Thread.Sleep(TIMEOUT);
                }
            }
            catch (NullReferenceException) { } // gracefully handle device disconnects
        }

        /// <summary>
        /// Sends ExecuteBoot without waiting for a reply, then pauses a second. The unit's return
        /// in bootloader mode is noticed by the provider's discovery handler, not here.
        /// </summary>
        public void ExecuteBootApp()
        {
            USBMessage message = new USBMessage(DeviceCommand.ExecuteBoot, 0);
            WriteMessage(message);
            Thread.Sleep(TIMEOUT);
        }

        /// <summary>
        /// Sends the whole config in one 64-byte report: the header plus the first 61 data bytes,
        /// which cover the 56-byte serial-and-signature layout from PVCXProductionConfig.ToBinary.
        /// Unlike the other commands, it keeps reading until a second passes with no report, so the
        /// result is the last WriteConfig reply seen.
        /// </summary>
        private DeviceResponse WriteAndFlashConfig(byte[] data, int index, int count)
        {
            DeviceResponse result = DeviceResponse.ERR_NO_RESPONSE;

            USBMessage message = new USBMessage(DeviceCommand.WriteConfig, (uint)count);

            // Load data into the buffer
            Buffer.BlockCopy(data, 0, message.Data, 0, count);
            WriteMessage(message, 64);

            USBMessage rsp;
            while (messageQueue.TryTake(out rsp, TIMEOUT))
            {
                if (rsp.Command == DeviceCommand.WriteConfig)
                {
                    result = (DeviceResponse)rsp.Data[0];
                    // Only exit this loop after the queue times out.
                }
            }

            return result;
        }

        /// <summary>
        /// Serializes config in its 64-byte default layout; SerialNumber and SignedGuid must both
        /// be set (see ToBinary).
        /// </summary>
        public DeviceResponse WriteConfig(PVCXProductionConfig config)
        {
            byte[] data = config.ToBinary();

            return WriteAndFlashConfig(data, 0, data.Length);
        }

        /// <summary>
        /// Returns false in these cases: the hardware info cannot be read, the unit is running its
        /// application, the hash pointer reset is not OK, or an erase or chunk write fails. Throws
        /// InvalidOperationException when the image exceeds the erased range. Only full success
        /// sends the unit on to its application. Byte pos of fwImage lands at device address 0x3000
        /// + pos.
        /// </summary>
        public bool InstallFirmware(byte[] fwImage, EncryptionType encryptionType, ProgressDelegate listener = null)
        {
            bool success = true;

            PVCXBootDeviceHardwareInfo info = ReadInfo();
            if (info != null)
            {
                if (info.Mode == DeviceMode.User)
                {
                    success = false;
                }
                else
                {
                    Logger.Log("Resetting hash pointer...", "");
                    DeviceResponse result = ResetHashPointer(encryptionType);
                    Logger.Log(Extensions.format("Hash pointer result: {0}", result), "");
                    if (result == DeviceResponse.OK)
                    {
                        // work out the flash requirements first
                        uint bytesToErase = 0;
                        // Erases a fixed 512000 bytes from 0x3000, whatever the image size.
                        // Thirteen 0x1000 sectors cover 0x3000-0xFFFF, then fourteen 0x8000
                        // sectors from 0x10000 bring the total to exactly 512000 and end at
                        // 0x80000. The next address is recomputed from the running total on each
                        // pass.
                        int addr = 0x3000;
                        while (bytesToErase < 512 * 1000)
                        {
                            uint sectorSize = SMALL_SECTOR_SIZE;
                            if (addr >= 65535)
                                sectorSize = LARGE_SECTOR_SIZE;

                            Logger.Log(Extensions.format("Erasing block {0:X8}, size: {1:X4}", addr, sectorSize), "");
                            if (listener != null)
                                listener(0, Extensions.format("Erasing block {0:X8}, size: {1:X4}", addr, sectorSize));

                            // A failed erase stops the install before anything is written.
                            if (EraseMemory(addr, (int)sectorSize) != DeviceResponse.OK)
                            {
                                Logger.Log(Extensions.format("PVCX EraseMemory @ {0:X} failed!", addr), "");
                                success = false;
                                break;
                            }
                            bytesToErase += sectorSize;
                            addr = 0x3000 + (int)bytesToErase;
                        }

                        // Checked only after the erase. If an erase failed, success is false, so
                        // this check is skipped and the write loop below never starts.
                        if (success && (ulong)fwImage.Length > bytesToErase)
                            throw new InvalidOperationException("Cannot write firmware larger than the flash storage on device!");

                        int pos = 0, memAddr = 0x3000;
                        // Two progress steps per 0x1000-byte chunk: one before its write and one
                        // after it succeeds. For example, a 10000-byte image has 3 chunks, so
                        // progressMax is 6 and the first report is 1/6, shown as 16 percent.
                        int progressCounter = 0, progressMax = ((fwImage.Length / (int)SMALL_SECTOR_SIZE) + (fwImage.Length % (int)SMALL_SECTOR_SIZE > 0 ? 1 : 0)) * 2;

                        Logger.Log("Beginning firmware write, size: {0}", fwImage.Length.ToString());

                        bool abort = !success;
                        while (pos < fwImage.Length && abort == false)
                        {
                            int size = (fwImage.Length - pos);
                            if (size > SMALL_SECTOR_SIZE)
                                size = (int)SMALL_SECTOR_SIZE;

                            progressCounter++; // add one for flash complete

                            if (abort == false)
                            {
                                if (listener != null)
                                    listener(((int)((float)(progressCounter / (float)progressMax) * 100)), Extensions.format("Writing memory @ {0:X8}, size: {1:X4}", memAddr + pos, size));

                                int retryCount = 0;
                                DeviceResponse lastResult = DeviceResponse.OK;
                                bool didBufferClear = false;
                                // Up to four tries per chunk (retryCount 0 to 3). After a failed
                                // WriteMemory, the next try first sends ClearBuffer and writes
                                // only if that returns OK. A failed clear uses up that try and is
                                // repeated on the next. pos advances only on success, so a retried
                                // chunk goes to the same address.
                                do
                                {
                                    if (didBufferClear)
                                    {
                                        lastResult = ClearBuffer();
                                        if (lastResult == DeviceResponse.OK)
                                            didBufferClear = false;
                                        else
                                            Logger.Log(String.Format("PVCX ClearBuffer failed! Response: {0}", lastResult), "");
                                    }

                                    if (didBufferClear == false)
                                    {
                                        lastResult = WriteMemory(memAddr + pos, fwImage, pos, size);
                                        didBufferClear = true;

                                        if (lastResult == DeviceResponse.OK)
                                        {
                                            progressCounter++;
                                            pos += size;
                                            didBufferClear = false;
                                        }
                                        else
                                        {
                                            Logger.Log(String.Format("PVCX WriteMemory @ {0:X} failed! Response: {1}", memAddr + pos, lastResult), "");
                                        }
                                    }

                                    if (lastResult == DeviceResponse.OK)
                                        break;

                                } while (retryCount++ < 3);

                                // The chunk's final result decides: anything but OK stops the
                                // write loop and makes the install fail.
                                if (lastResult != DeviceResponse.OK)
                                {
                                    Logger.Log("PVCX InstallFirmware: Aborting firmware update, too many bad device responses.", "");
                                    abort = true;
                                }
                            }

                            if (abort == true)
                                success = false;
                        }
                    }
                    else
                        success = false;

                    if (success)
                        ExecuteUserApp();
                }
            }
            else
            {
                success = false;
            }

            return success;
        }

        #endregion

        #region Driver Open/Close

        /// <summary>
        /// Opens the HID port once per driver instance. A second call throws whenever the first got
        /// as far as creating the port, even if it then failed. Returns true only when the hardware
        /// info could be read, which also fills in Guid and DriverMode. Exceptions are written to
        /// the console and give false.
        /// </summary>
        public bool Connect()
        {
            bool success = false;
            if (port == null)
            {
                try
                {
                    port = new HidPort(Path);
                    // Hooked before the port connects, so replies arriving from the start reach
                    // the queue.
                    port.Reader.ReportReceived += Reader_ReportReceived;
                    port.Connect();

                    PVCXBootDeviceHardwareInfo info = ReadInfo();
                    if (info != null)
                    {
                        Guid = info.Guid;
                        // A unit reporting User mode is running its application (Main); any other
                        // mode is treated as the bootloader.
                        DriverMode = (info.Mode == DeviceMode.User ? DeviceDriverMode.Main : DeviceDriverMode.Bootloader);

                        success = true;
                    }
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }
            else
                throw new System.InvalidOperationException("Cannot reconnect a driver, must dispose and create a new driver.");

            return success;   
        }

        /// <summary>
        /// Parses every report in the batch and queues them in arrival order for whichever command
        /// method is waiting.
        /// </summary>
        private void Reader_ReportReceived(object sender, HidReportEventArgs e)
        {
            for (int i = 0; i < e.Reports.Length; i++)
            {
                messageQueue.Add(USBMessage.FromBytes(e.Reports[i].Data));
            }
        }

        #endregion

        #region IDispose overrides

        /// <summary>
        /// Releases the port before base cleanup. Errors from disposing it are written to the
        /// console and swallowed, so base.OnDisposingManaged still runs.
        /// </summary>
        protected override void OnDisposingManaged()
        {
            try
            {
                if (port != null)
                {
                    port.Dispose();
                    port = null;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            base.OnDisposingManaged();
        }

        #endregion

    }
}
