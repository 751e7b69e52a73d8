/*
 * Tags a sealed BaseDevice type with type ID 12 and the shared provider, preprocessor and
 * validator, and adds only a device picture to the base device info.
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
    [DeviceDisplayName("Brirolio Fuel Controller", "DFC5")]
    [DeviceDescription("The primary DFC5 module")]
    [DeviceTypeID(12)]
    public sealed class DFC5Device : BaseDevice
    {
        /// <summary>
        /// Forwards index and channels to BaseDevice unchanged, then sets DisplayImage from the
        /// dfc5 resource.
        /// </summary>
        public DFC5Device(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.dfc5);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // Under ImageLock a null DisplayImage is rebuilt and then copied, so the returned info
            // owns a separate Bitmap.
            lock (this.ImageLock)
            {
                if (this.DisplayImage == null)
                {
                    this.DisplayImage = new Bitmap(Resources.dfc5);
                }
                (d as DeviceInfo).Image = new Bitmap(this.DisplayImage);
            }
            return d;
        }
    }
}
