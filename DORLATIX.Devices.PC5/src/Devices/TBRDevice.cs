/*
 * Associates a sealed BaseDevice type with type ID 14 and the shared provider, preprocessor and
 * validator, adding only a device picture to the base info.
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
    [DeviceDisplayName("Brightline Top Tune", "TBR")]
    [DeviceDescription("The primary TBR module")]
    [DeviceTypeID(14)]
    public sealed class TBRDevice : BaseDevice
    {
        /// <summary>
        /// Passes index and channels to BaseDevice and loads DisplayImage from the tbr resource.
        /// </summary>
        public TBRDevice(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.tbr);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // The lock covers the null check, rebuild and copy, so callers get their own Bitmap,
            // never DisplayImage.
            lock (this.ImageLock)
            {
                if (this.DisplayImage == null)
                {
                    this.DisplayImage = new Bitmap(Resources.tbr);
                }
                (d as DeviceInfo).Image = new Bitmap(this.DisplayImage);
            }
            return d;
        }
    }
}
