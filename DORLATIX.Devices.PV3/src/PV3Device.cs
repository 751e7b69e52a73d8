/*
 * Represents one connected handheld and forwards its operations to the PV3USBDriver that the
 * provider installed on it. Each operation looks up the driver through GetDriver at call time.
 * When no driver is present, most of them throw DriverException synchronously, before any task
 * exists, while failures inside the driver come back through the returned task. The provider fills
 * Path, DeviceGuid, DeviceSerialNumber and FirmwareVersion during driver setup, and GetInfo copies
 * them into a PV3DeviceInfo. A static helper finds the handheld's drive letter through WMI, and
 * GetChannelInfo describes two O2 sensor channels.
 */
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.DFU;
using DORLATIX.Devices.Drivers;
using DORLATIX.Design.Delegates;
using DZX.Devices.USB;
using DZX.Devices.Watchers;
using System;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using DORLATIX.Diagnostics;
using DORLATIX.Utils;
using System.Collections.Generic;
using DORLATIX.Channels;
using DORLATIX.Devices.Providers;
using DORLATIX.Devices.PV3.Boot;
using DORLATIX.Devices.PV3.Properties;

namespace DORLATIX.Devices.PV3
{
    [ConfigurationProvider("Power Vision 3")]
    [DeviceDisplayName("Power Vision", "PV")]
    [DeviceDescription("Power Vision Reflash Device")]
    [DeviceCompany("Brirolio Research Inc")]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [DeviceTypeID(105)]
    public class PV3Device : Device, IPowerVisionDevice, IO2SensorProvider
    {
        /// <summary>
        /// The handler is attached to, or detached from, the LightDriver of whichever driver is
        /// installed at that moment. With no PV3USBDriver installed the call is ignored and the
        /// handler is not kept, so a driver installed later will not raise it.
        /// </summary>
        public event LogMessageReceivedHandler LogMessageReceived
        {
            add
            {
                PV3USBDriver driver = GetDriver() as PV3USBDriver;
                if (driver != null)
                {
                    driver.LightDriver.LogMessageReceived += value;
                }
            }
            remove
            {
                PV3USBDriver driver = GetDriver() as PV3USBDriver;
                if (driver != null)
                {
                    driver.LightDriver.LogMessageReceived -= value;
                }
            }
        }

        /// <summary>
        /// GetPV3DriveLetter compares this with the WMI Model property using exact, case-sensitive
        /// string equality.
        /// </summary>
        private const string PV3_DRIVE_MODEL = "BRIROLIO POWER VISION USB Device";
        /// <summary>
        /// One bitmap is shared by every PV3DeviceInfo that GetInfo returns.
        /// </summary>
        private static readonly System.Drawing.Bitmap pv_icon_48 = global::DORLATIX.Devices.PV3.Properties.Resources.PWR_Vis_ver_3_48;

        /// <summary> The UNC device path that was used to identify the device. </summary>
        public string Path { get; internal set; }

        /// <summary>
        /// Read from the handheld during setup and Guid.Empty until then. The provider's
        /// UpdateFirmware passes it to the boot provider to find this device in boot mode.
        /// </summary>
        public System.Guid DeviceGuid { get; internal set; }

        /// <summary>
        /// Null when the serial read failed during setup, because the provider swallows that error;
        /// FirmwareVersion below behaves the same way.
        /// </summary>
        public String DeviceSerialNumber { get; set; }

        public System.Version FirmwareVersion { get; set; }

        /// <summary>
        /// index comes from the provider's GetNextIndex; nothing beyond the base is set here.
        /// </summary>
        public PV3Device(byte index) : base(index)
        {

        }

        /// <summary>
        /// The driver's task is returned without being awaited, so only the missing-driver case
        /// throws at the call itself; the other task-returning wrappers below behave the same way.
        /// </summary>
        public Task<PV3CommandResult> LockPairInfo(string vin, string ecuSn, string tuneCompat, string checksumCompat)
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;

            if (driver != null)
            {
                return driver.LockPairInfo(vin, ecuSn, tuneCompat, checksumCompat);
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver loaded!");
            }
        }

        public void LoadChannelInfo(byte[] channelInfo)
        {

        }

        /// <summary>
        /// Synchronous. The provider's UpdateFirmware calls it after arming the boot provider's
        /// wait, then waits about 7 seconds before asking for the boot-mode device.
        /// </summary>
        public void JumpToBoot()
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;

            if (driver != null)
            {
                driver.JumpToBoot();
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        public Task<String> ReadSerialNumber()
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;

            if (driver != null)
            {
                return driver.ReadSerialNumber();
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        public Task<String> ReadStockcode()
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;

            if (driver != null)
            {
                return driver.ReadStockCode();
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        public Task<byte[]> GetSeed()
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                return driver.GetUnlockSeed();
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        /// <summary>
        /// The key arrives as Base64 text and is decoded before UnpairDevice; for example "AQID"
        /// becomes the bytes 1, 2, 3. Malformed text throws FormatException synchronously. The
        /// driver check comes first, so without a driver DriverException is thrown whatever the
        /// key.
        /// </summary>
        public Task SendUnmarriageKey(string key)
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                byte[] key2 = Convert.FromBase64String(key);
                return driver.UnpairDevice(key2);
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        /// <summary>
        /// The file, file name, progress delegate and token are passed through unchanged; reacting
        /// to cancellation is left to the driver.
        /// </summary>
        public Task WriteECU(byte[] file, string filename, PV3ProgressDelegate pd, CancellationToken token)
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                return driver.WriteECU(file, filename, pd, token);
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        /// <summary>
        /// Returns the driver's read task as is, with the same progress delegate and token handling
        /// as WriteECU.
        /// </summary>
        public Task<Pv3Blob> ReadECU(PV3ProgressDelegate pd, CancellationToken token)
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                return driver.ReadECU(pd, token);
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        public Task<byte[]> GetFactoryResetSeed()
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                return driver.GetFactoryResetSeed();
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        /// <summary>
        /// Decodes the key the same way as SendUnmarriageKey: Base64 text becomes bytes, bad text
        /// throws FormatException, and the driver is checked before decoding.
        /// </summary>
        public Task FactoryResetDevice(String key)
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                byte[] key2 = Convert.FromBase64String(key);
                return driver.FactoryResetDevice(key2);
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        /// <summary>
        /// The base fills the shared fields first, then the handheld's serial, firmware version,
        /// GUID and icon are added; the serial and firmware version may be null if reading them
        /// failed during driver setup.
        /// </summary>
        public override IDeviceInfo GetInfo()
        {
            PV3DeviceInfo info = new PV3DeviceInfo();

            GetDeviceInfo(info);

            info.SerialNumber = DeviceSerialNumber;
            info.FirmwareVersion = FirmwareVersion;
            info.Guid = DeviceGuid;
            // This is the shared static bitmap, not a copy for each info object.
            info.Image = pv_icon_48;
            return info;
        }

        public Task RequestFlash()
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                return driver.RequestFlash();
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        public Task FlashFile(byte[] fileBytes, ProgressDelegate progressDelegate)
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                return driver.FlashFile(fileBytes, progressDelegate);
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        public Task PairToConnectedVehicle()
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                return driver.PairToConnectedVehicle();
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        public Task<PairedVehicle> GetPairedVehicle()
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                return driver.GetPairedDevices();
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        /// <summary>
        /// Returns the driver's ConnectedVIN property directly, and this method sends no request;
        /// the value is whatever the driver holds at that moment.
        /// </summary>
        public System.String GetConnectedVIN()
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                return driver.ConnectedVIN;
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        /// <summary>
        /// Like GetConnectedVIN, this reads a driver property and sends no request.
        /// </summary>
        public System.String GetConnectedTuneCompat()
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                return driver.TuneCompatibility;
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }

        /// <summary>
        /// Runs the WMI walk on a thread-pool thread and waits at most 1000 ms for it to signal.
        /// Returns the logical disk DeviceID it found, or null when no drive matched or the wait
        /// ran out first.
        /// </summary>
        public static String GetPV3DriveLetter()
        {
            String retval = null;
            Logger.Log("Attempting to get PV12 Drive Letter...");
            using (ManualResetEvent resetEvent = new ManualResetEvent(false))
            {
                ThreadPool.QueueUserWorkItem
                    (
                        delegate
                        {
                            try
                            {
                                // Walks from Win32_DiskDrive to its partitions through
                                // Win32_DiskDriveToDiskPartition, then from each partition to
                                // logical disks through Win32_LogicalDiskToPartition.
                                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive"))
                                {
                                    foreach (ManagementObject drive in searcher.Get())
                                    {
                                        if (drive["Model"] != null)
                                        {
                                            String model = drive["Model"].ToString();
                                            if (PV3_DRIVE_MODEL.Equals(model))
                                            {
                                                String dID = drive["DeviceID"].ToString();
                                                // WQL string literals treat a backslash as an
                                                // escape, so each one is doubled: \\.\PHYSICALDRIVE2
                                                // becomes \\\\.\\PHYSICALDRIVE2 inside the
                                                // ASSOCIATORS OF query.
                                                dID = dID.Replace("\\", "\\\\");
                                                int index = int.Parse(drive["Index"].ToString());

                                                // A ManagementException from one drive's partition
                                                // lookup is logged and the scan goes on to the next
                                                // drive. Any other exception reaches the outer
                                                // catch, which logs it and ends the worker without
                                                // signalling.
                                                try
                                                {
                                                    using (ManagementObjectSearcher partitions = new ManagementObjectSearcher(String.Format("ASSOCIATORS OF {{Win32_DiskDrive.DeviceID=\"{0}\"}} WHERE AssocClass = Win32_DiskDriveToDiskPartition", dID)))
                                                    {
                                                        foreach (ManagementObject p in partitions.Get())
                                                        {
                                                            // Partition DeviceIDs go into the second query as
                                                            // read, without the backslash doubling used for the
                                                            // drive.
                                                            String pID = p["DeviceID"].ToString();

                                                            using (ManagementObjectSearcher logics = new ManagementObjectSearcher(String.Format("ASSOCIATORS OF {{Win32_DiskPartition.DeviceID=\"{0}\"}} WHERE AssocClass = Win32_LogicalDiskToPartition", pID)))
                                                            {
                                                                foreach (ManagementObject lg in logics.Get())
                                                                {
                                                                    String logic = lg["DeviceID"].ToString();
                                                                    // The first logical disk of a partition sets retval
                                                                    // and signals the caller. break leaves only this
                                                                    // innermost loop, so the outer loops keep going.
                                                                    retval = logic;
                                                                    resetEvent.Set();
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (ManagementException ex)
                                                {
                                                    Logger.Log(ex);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Logger.Log(e);
                            }
                        }
                    );

                // Without a signal within 1000 ms the timeout is logged and retval is returned as
                // it stands.
                if (resetEvent.WaitOne(1000))
                {
                    Logger.Log("Got PV12 drive letter!");
                }
                else
                {
                    Logger.Log("Getting PV12 drive letter took longer than 1 second, operation timed out.");
                }
            }

            return retval;
        }

        /// <summary>
        /// This needs a driver already installed on the device. During setup the provider calls the
        /// driver directly instead, because the driver is installed on the device only after the
        /// version read.
        /// </summary>
        internal Task<Version> GetFirmwareVersion()
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                return driver.GetFirmwareVersion();
            }
            else
            {
                throw new DriverException("No driver found!");
            }
        }

        /// <summary>
        /// Builds four Boolean channel IDs from this device's type and index, numbered 1 to 4, each
        /// with Byte.MaxValue. Sensor 0 takes IDs 1 and 3 and sensor 1 takes IDs 2 and 4; both are
        /// analog with false as the second argument. A new array is built on each call.
        /// </summary>
        public IEnumerable<O2ChannelInfo> GetChannelInfo()
        {
            var hc1 = new ChannelID((SourceTypeID)ID.Type, ID.Index, 0x00000001, ChannelTypeID.Boolean, Byte.MaxValue);
            var hc3 = new ChannelID((SourceTypeID)ID.Type, ID.Index, 0x00000003, ChannelTypeID.Boolean, Byte.MaxValue);
            var hc2 = new ChannelID((SourceTypeID)ID.Type, ID.Index, 0x00000002, ChannelTypeID.Boolean, Byte.MaxValue);
            var hc4 = new ChannelID((SourceTypeID)ID.Type, ID.Index, 0x00000004, ChannelTypeID.Boolean, Byte.MaxValue);

            var ch1 = new O2ChannelInfo(0, false, hc1, hc3, O2ChannelType.Analog);
            ch1.Provider = (IO2SensorProvider)this;
            var ch2 = new O2ChannelInfo(1, false, hc2, hc4, O2ChannelType.Analog);

            return new O2ChannelInfo[] { ch1, ch2 };
        }


        public bool SetHeaterState(O2ChannelInfo channel, bool on)
        {
            return true;
        }

        /// <summary>
        /// Unlike the other operations, this returns null instead of throwing when no driver is
        /// installed. Because it awaits the driver, driver exceptions surface through this method's
        /// task.
        /// </summary>
        public async Task<Bitmap> RequestSceenCapture()
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                return await driver.RequestScreenCapture();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The tune compatibility text and raw channel bytes are passed to the driver unchanged.
        /// </summary>
        public Task SetChannels(String tunecompat, byte[] channeldata)
        {
            PV3USBDriver driver = GetDriver() as PV3USBDriver;
            if (driver != null)
            {
                return driver.SetChannels(tunecompat, channeldata);
            }
            else
            {
                throw new DORLATIX.Devices.Drivers.DriverException("No driver found!");
            }
        }
    }
}
