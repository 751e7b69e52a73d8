// Stands in for the DiabloSport Predator serial-port unit library (DORLATIX.Devices.ThirdParty.DiabloSportPredator), which cannot be had here.
using DORLATIX.Devices.Drivers;

namespace DORLATIX.Devices.ThirdParty.DiabloSportPredator
{
    /// <summary>
    /// A Predator unit on the serial port. It is attached as soon as it is made; installing its
    /// PredatorDriver connects it, gives it a channel value provider and lets it report who it is.
    /// </summary>
    [DeviceTypeID(121)]
    public class PredatorDevice : Device
    {
        /// <summary>The unit's channel source; null until the unit talks.</summary>
        public PredatorChannelValueProvider channelValueProvider;

        public PredatorDevice(byte index)
            : base(index)
        {
            Attach();
        }

        public override IDeviceInfo GetInfo()
        {
            var info = new DeviceInfo();
            if (GetDriver() is PredatorDriver unit)
            {
                info.SerialNumber = unit.SerialNumber;
                info.FirmwareVersion = unit.FirmwareVersion;
            }
            return info;
        }

        public override void InstallDriver(IDeviceDriver driver)
        {
            channelValueProvider = new PredatorChannelValueProvider();
            base.InstallDriver(driver);
        }

        public override void UninstallDriver()
        {
            channelValueProvider = null;
            base.UninstallDriver();
        }
    }
}
