// Stands in for the WB2 wideband unit library (DORLATIX.Devices.WB2), which cannot be had here.
using System;
using DORLATIX.Design.Delegates;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.WB2
{
    /// <summary>
    /// The WB2 wideband air/fuel unit. It is connected by installing a WB2Driver, which holds the
    /// unit's data file.
    /// </summary>
    [DeviceTypeID(DeviceType.WB2)]
    public class WB2Device : Device
    {
        public WB2Device(byte index)
            : base(index)
        {
        }

        private WB2Driver Unit => GetDriver() as WB2Driver ?? throw new InvalidOperationException("The WB2 is not connected.");

        /// <summary>A copy of the unit's data file.</summary>
        public DataFile ReadDataFile()
        {
            return (DataFile)Unit.DataFile.Clone();
        }

        public void WriteDataFile(DataFile dataFile, ProgressDelegate progress)
        {
            progress?.Invoke(0, "Writing data file...");
            Unit.DataFile = (DataFile)dataFile.Clone();
            progress?.Invoke(100, "Data file written.");
        }
    }
}
