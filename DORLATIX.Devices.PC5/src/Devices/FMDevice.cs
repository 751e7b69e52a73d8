/*
 * Tags a sealed BaseDevice type with type ID 801 and the shared provider, preprocessor and
 * validator, and adds a picture to the info BaseDevice produces.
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
    [DeviceDisplayName("SelviTro Micro EFI Tuner", "FM")]
    [DeviceDescription("The primary FM module")]
    [DeviceTypeID(801)]
    public sealed class FMDevice : BaseDevice
    {
        /// <summary>
        /// Sends index and channels to BaseDevice as is and sets DisplayImage from the fm resource.
        /// </summary>
        public FMDevice(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.fm);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // ImageLock guards the null check, rebuild and copy; the returned info gets its own
            // Bitmap instead of DisplayImage.
            lock (this.ImageLock)
            {
                if (this.DisplayImage == null)
                {
                    this.DisplayImage = new Bitmap(Resources.fm);
                }
                (d as DeviceInfo).Image = new Bitmap(this.DisplayImage);
            }

            return d;
        }
    }
}
