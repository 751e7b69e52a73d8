// Stands in for the EFILive FlashScan serial-port unit library (DORLATIX.Devices.ThirdParty.EFILiveFlashScan), which cannot be had here.
using DORLATIX.Devices.Drivers;

namespace DORLATIX.Devices.ThirdParty.EFILiveFlashScan
{
    /// <summary>
    /// A FlashScan unit on the serial port. It is attached as soon as it is made; installing its
    /// FlashScanDriver connects it and gives it a channel value provider.
    /// </summary>
    [DeviceTypeID(TypeNumber)]
    public class FlashScanDevice : Device
    {
        internal const ushort TypeNumber = 120;

        /// <summary>The unit's channel source; null until the unit talks.</summary>
        public FlashScanChannelValueProvider channelValueProvider;

        public FlashScanDevice(byte index)
            : base(index)
        {
            Attach();
        }

        public override void InstallDriver(IDeviceDriver driver)
        {
            channelValueProvider = new FlashScanChannelValueProvider(this, (FlashScanDriver)driver);
            base.InstallDriver(driver);
        }

        public override void UninstallDriver()
        {
            channelValueProvider?.RemoveChannels();
            channelValueProvider = null;
            base.UninstallDriver();
        }
    }
}
