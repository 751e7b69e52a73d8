/*
 * Binds a sealed BaseDevice type to type ID 811 and the shared provider, preprocessor and
 * validator, and extends the base device info only with a picture.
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
    [DeviceDisplayName("SelviTro 6 Micro EFI Tuner", "FM6")]
    [DeviceDescription("The primary FM6 module")]
    [DeviceTypeID(811)]
    public sealed class FM6Device : BaseDevice
    {
        /// <summary>
        /// Index and channels pass to BaseDevice untouched, after which DisplayImage is built from
        /// the fm resource.
        /// </summary>
        public FM6Device(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.fm);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // Inside ImageLock, a null DisplayImage is rebuilt first, then a new Bitmap copy goes
            // into the info for the caller to own.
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
