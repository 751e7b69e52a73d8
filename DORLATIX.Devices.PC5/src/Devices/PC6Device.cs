/*
 * Tags a sealed BaseDevice type with type ID 809 and its own configuration provider string rather
 * than the one most siblings share, keeps the shared preprocessor and validator, and adds a device
 * picture.
 */
namespace DORLATIX.Devices.PC5.Devices
{
    using DORLATIX.Devices;
    using DORLATIX.Devices.Configs;
    using DORLATIX.Devices.PC5.Configs;
    using DORLATIX.Devices.PC5.Configs.DataFiles;
    using DORLATIX.Devices.PC5.Properties;
    using System.Drawing;

    [ConfigurationProvider("PC6 Configuration Provider")]
    [DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
    [DeviceDataFileValidator(typeof(PC5DataFileValidator))]
    [DeviceDisplayName("Power Commander 6", "PC6")]
    [DeviceDescription("The primary PC6 module")]
    [DeviceTypeID(809)]
    public sealed class PC6Device : BaseDevice
    {
        /// <summary>
        /// Passes index and channels to BaseDevice as given and sets DisplayImage from the PC6_Icon
        /// resource.
        /// </summary>
        public PC6Device(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.PC6_Icon);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // With ImageLock held, recreates a null DisplayImage and copies it into the info.
            lock (this.ImageLock)
            {
                if (this.DisplayImage == null)
                {
                    this.DisplayImage = new Bitmap(Resources.PC6_Icon);
                }
                (d as DeviceInfo).Image = new Bitmap(this.DisplayImage);
            }
            return d;
        }
    }
}
