// Stands in for the DiabloSport Predator serial-port unit library (DORLATIX.Devices.ThirdParty.DiabloSportPredator), which cannot be had here.
using System;
using DORLATIX.Devices.Drivers;

namespace DORLATIX.Devices.ThirdParty.DiabloSportPredator
{
    /// <summary>
    /// The link to one Predator unit; in the stand-in it holds the identity the unit reports.
    /// </summary>
    public class PredatorDriver : IDeviceDriver
    {
        public PredatorDriver(string serialNumber, Version firmwareVersion)
        {
            SerialNumber = serialNumber;
            FirmwareVersion = firmwareVersion;
        }

        /// <summary>The serial port the link was opened on.</summary>
        public string Path { get; } = PredatorComms.portName;

        public string DisplayName => GetType().Name;

        internal string SerialNumber { get; }

        internal Version FirmwareVersion { get; }
    }
}
