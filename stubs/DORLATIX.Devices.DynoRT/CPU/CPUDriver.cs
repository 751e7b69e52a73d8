// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
using System;
using System.Text;
using DORLATIX.Channels;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.DynoRT.CPU.Channels;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.Devices.DynoRT.CPU.Configs;
using DORLATIX.Devices.DynoRT.CPU.Status;

namespace DORLATIX.Devices.DynoRT.CPU
{
    /// <summary>
    /// The link to the dyno CPU unit; in the stand-in it is the unit itself. It keeps what it is
    /// sent and answers from that. Brake and load changes come back as the unit's status
    /// channels; sampling turns the channel manager's logging on and off.
    /// </summary>
    public class CPUDriver : IDeviceDriver
    {
        private const int SerialNumberSize = 16;

        private readonly CPUDevice device;
        private readonly object sync = new object();
        private readonly byte[] serialNumber = new byte[SerialNumberSize];
        private LoadControlParams loadControl = new LoadControlParams();
        private int rpmSource;
        private float rpmGearRatio;

        /// <param name="device">The device this link belongs to.</param>
        /// <param name="firmwareVersion">The version of the unit's main application.</param>
        public CPUDriver(CPUDevice device, Version firmwareVersion)
        {
            this.device = device;
            FirmwareVersion = firmwareVersion;
            // A blank unit's data file has every section, all zero.
            DataFile = new DataFile();
            foreach (Configuration section in new Configuration[] { new SystemConfig(), new Drum1Config(), new Drum2Config(),
                new DrumLinkConfig(), new LoadControlConfig(), new RPMConfig(), new LimitsConfig(), new RetarderConfig(),
                new UserAnalogConfig(), new VersionConfig(), new V4Config() })
            {
                DataFile.AddConfiguration(section);
            }
        }

        /// <summary>Where the link is opened; the stand-in link has no path.</summary>
        public string Path => null;

        public string DisplayName => GetType().Name;

        internal Version FirmwareVersion { get; }

        internal DataFile DataFile { get; set; }

        /// <summary>The last RPM fed to the unit (SetAuxRPM) and its time stamp; nothing else reads them back.</summary>
        public int AuxRPM { get; private set; }

        public DateTime AuxRPMTime { get; private set; }

        public void SetSampling(bool state)
        {
            ChannelManager.Logging = state;
        }

        public void SetStop(bool state)
        {
            Post((uint)CPUChannelValueID.BrakeState, state ? 1 : 0);
        }

        public void SetLoadControlOnOrOff(byte state)
        {
            Post((uint)ChannelMap.DYNO_STATE_3_BF_ID, state != 0 ? 1 : 0);
        }

        public void SetRPMSource(int source)
        {
            rpmSource = source;
        }

        public int GetRPMSource()
        {
            return rpmSource;
        }

        public void SetRpmGearRatio(float gearRatio)
        {
            rpmGearRatio = gearRatio;
        }

        public float GetRpmGearRatio()
        {
            return rpmGearRatio;
        }

        public void SetAuxRPM(int value, DateTime timestamp)
        {
            AuxRPM = value;
            AuxRPMTime = timestamp;
        }

        public void SetLoadControl(LoadControlParams parameters)
        {
            lock (sync)
                loadControl = parameters.Copy();
        }

        public LoadControlParams GetLoadControl()
        {
            lock (sync)
                return loadControl.Copy();
        }

        /// <summary>The serial number block: ASCII, padded with NULs.</summary>
        public byte[] ReadSerialNumber()
        {
            lock (sync)
                return (byte[])serialNumber.Clone();
        }

        internal void WriteSerialNumber(string value)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(value ?? string.Empty);
            if (bytes.Length > SerialNumberSize)
                throw new ArgumentException("The serial number is longer than " + SerialNumberSize + " characters.", nameof(value));
            lock (sync)
            {
                Array.Clear(serialNumber, 0, SerialNumberSize);
                Array.Copy(bytes, serialNumber, bytes.Length);
            }
        }

        /// <summary>The unit restarts into its bootloader: the main device goes and the boot device comes.</summary>
        public void JumpMainToBootloader()
        {
            device.UninstallDriver();
            new CPUBootDevice(device.ID.Index, device.Guid).InstallDriver(new CPUBootDevice.BootDriver());
        }

        private void Post(uint channel, double value)
        {
            ChannelManager.AddChannelSample(device.ChannelOf(SourceTypeID.Dyno, channel), new Sample(value, HighAccuracyTimer.Now));
        }
    }
}
