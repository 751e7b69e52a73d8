/*
 * Gives a sealed BaseDevice type type ID 13 plus the shared provider, preprocessor and validator,
 * and attaches a device picture to whatever BaseDevice reports.
 */
namespace DORLATIX.Devices.PC5.Devices
{
    using DORLATIX.Devices.Configs;
    using DORLATIX.Devices.PC5.Configs;
    using DORLATIX.Devices.PC5.Configs.DataFiles;
    using DORLATIX.Devices.PC5.Properties;
    using System.Drawing;

    [ConfigurationProvider("PC5 Configuration Provider")]
    [DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
    [DeviceDataFileValidator(typeof(PC5DataFileValidator))]
    [DeviceDisplayName("Lorreria FI", "DFI")]
    [DeviceDescription("The primary DFI module")]
    [DeviceTypeID(13)]
    public sealed class DFIDevice : BaseDevice
    {
        /// <summary>
        /// Passes index and channels straight to BaseDevice and creates DisplayImage from the dfi
        /// resource.
        /// </summary>
        public DFIDevice(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.dfi);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // Holding ImageLock, rebuilds DisplayImage when null and hands the info a fresh copy
            // rather than the shared bitmap.
            lock (this.ImageLock)
            {
                if (this.DisplayImage == null)
                {
                    this.DisplayImage = new Bitmap(Resources.dfi);
                }
                (d as DeviceInfo).Image = new Bitmap(this.DisplayImage);
            }
            return d;
        }
    }
}
