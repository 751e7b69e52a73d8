/*
 * Marks a sealed BaseDevice type with type ID 2 and the shared provider, preprocessor and
 * validator, and attaches only a picture to the base device info.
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
    [DeviceDisplayName("Secondary Fuel Module", "SFM")]
    [DeviceDescription("The secondary PC5 module")]
    [DeviceTypeID(2)]
    public sealed class SFMDevice : BaseDevice
    {
        /// <summary>
        /// Index and channels pass to BaseDevice as is; DisplayImage is then built from the pc5
        /// resource.
        /// </summary>
        public SFMDevice(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.pc5);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // Holding ImageLock, a missing DisplayImage is rebuilt before a separate copy goes
            // into the returned info.
            lock (this.ImageLock)
            {
                if (this.DisplayImage == null)
                {
                    this.DisplayImage = new Bitmap(Resources.pc5);
                }
                (d as DeviceInfo).Image = new Bitmap(this.DisplayImage);
            }
            return d;
        }
    }
}
