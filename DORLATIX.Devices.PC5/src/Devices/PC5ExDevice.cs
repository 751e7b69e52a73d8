/*
 * Attributes tie this sealed BaseDevice type to type ID 804 and the shared provider, preprocessor
 * and validator; the class contributes only a device picture.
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
    [DeviceDisplayName("Power Commander 5 EX", "PC5-EX")]
    [DeviceDescription("The primary PC5 EX module")]
    [DeviceTypeID(804)]
    public sealed class PC5ExDevice : BaseDevice
    {
        /// <summary>
        /// Hands both arguments to BaseDevice unchanged, then loads DisplayImage from the
        /// powercommander_ex resource.
        /// </summary>
        public PC5ExDevice(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.powercommander_ex);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // The lock spans the null check, rebuild and copy, so the returned info holds a fresh
            // Bitmap rather than DisplayImage.
            lock (this.ImageLock)
            {
                if (this.DisplayImage == null)
                {
                    this.DisplayImage = new Bitmap(Resources.powercommander_ex);
                }
                (d as DeviceInfo).Image = new Bitmap(this.DisplayImage);
            }
            return d;
        }
    }
}
