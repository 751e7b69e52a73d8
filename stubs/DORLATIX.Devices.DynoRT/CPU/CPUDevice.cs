// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
using System;
using System.Collections.Generic;
using System.Text;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.DynoRT.CPU.Channels;
using DORLATIX.Devices.DynoRT.CPU.Configs;
using DORLATIX.Devices.DynoRT.CPU.Status;
using DORLATIX.Devices.DynoRT.Pendant;

namespace DORLATIX.Devices.DynoRT.CPU
{
    /// <summary>
    /// The dyno CPU unit in its main application. It is connected by installing a CPUDriver, which
    /// holds the unit's state; while connected the unit's and its pendant's channels are available.
    /// </summary>
    [DeviceTypeID(DeviceTypeID.OFD2)]
    public class CPUDevice : CPUBaseDevice
    {
        public CPUDevice(byte index, Guid guid)
            : base(index, guid)
        {
        }

        private CPUDriver Cpu => GetDriver() as CPUDriver ?? throw new InvalidOperationException("The dyno CPU is not connected.");

        private SystemConfig SystemSection => Cpu.DataFile.GetConfigurationByType<SystemConfig>();

        /// <summary>The model named in the unit's data file.</summary>
        public string Model => SystemSection?.Model;

        /// <summary>The location named in the unit's data file.</summary>
        public string Location
        {
            get { return SystemSection?.Location; }
            set { SystemSection.Location = value; }
        }

        public override IDeviceInfo GetInfo()
        {
            var info = (CPUDeviceInfo)base.GetInfo();
            if (GetDriver() is CPUDriver cpu)
            {
                info.FirmwareVersion = cpu.FirmwareVersion;
                info.SerialNumber = Encoding.ASCII.GetString(cpu.ReadSerialNumber()).Trim('\0');
            }
            return info;
        }

        /// <summary>A copy of the unit's data file. The stand-in reads it at once, so there is no cache to refresh.</summary>
        public DataFile ReadDataFile(bool forceRefresh = false)
        {
            return (DataFile)Cpu.DataFile.Clone();
        }

        public void WriteDataFile(DataFile dataFile, ProgressDelegate progress)
        {
            progress?.Invoke(0, "Writing data file...");
            Cpu.DataFile = (DataFile)dataFile.Clone();
            progress?.Invoke(100, "Data file written.");
        }

        public void WriteSerialNumber(string serialNumber)
        {
            Cpu.WriteSerialNumber(serialNumber);
        }

        /// <summary>Feeds an RPM reading (software RPM source) to the unit.</summary>
        public void SendRPM(DimensionedQuantity rpm, DateTime time)
        {
            Cpu.SetAuxRPM((int)Math.Round(rpm.AsUnit(Unit.RPM.rpm)), time);
        }

        public override void InstallDriver(IDeviceDriver driver)
        {
            foreach (var (source, channel, name, unit) in Channels())
                ChannelManager.AddAvailableChannel(ChannelOf(source, channel), new ChannelInfo { Name = name, UnitId = unit });
            base.InstallDriver(driver);
        }

        public override void UninstallDriver()
        {
            base.UninstallDriver();
            foreach (var (source, channel, name, unit) in Channels())
                ChannelManager.RemoveAvailable(new[] { ChannelOf(source, channel) });
        }

        internal ChannelID ChannelOf(SourceTypeID source, uint channel)
        {
            return new ChannelID(source, ID.Index, channel, ChannelTypeID.Scalar, ChannelID.LiveFileIndex);
        }

        /// <summary>The unit's live values, its status values and the pendant's buttons, with their units.</summary>
        private static IEnumerable<(SourceTypeID, uint, string, Unit)> Channels()
        {
            foreach (CPUChannelValueID id in Enum.GetValues(typeof(CPUChannelValueID)))
                yield return (SourceTypeID.Dyno, (uint)id, id.ToString(), id == CPUChannelValueID.DrumRPM ? Unit.RPM.rpm
                    : id == CPUChannelValueID.LimitsLeftStatus || id == CPUChannelValueID.LimitsRightStatus ? Unit.Speed.fps : null);
            foreach (ChannelMap id in Enum.GetValues(typeof(ChannelMap)))
                yield return (SourceTypeID.Dyno, (uint)id, id.ToString(), id == ChannelMap.ENGINE_SPEED_ID ? Unit.RPM.rpm : null);
            foreach (PendantChannelID id in Enum.GetValues(typeof(PendantChannelID)))
                yield return (SourceTypeID.Pendant, (uint)id, "Pendant " + id, null);
        }
    }
}
