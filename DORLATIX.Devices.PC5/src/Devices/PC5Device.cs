/*
 * Gives a sealed BaseDevice type type ID 1 and the shared provider, preprocessor and validator,
 * adding only a picture to the base device info.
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
    [DeviceDisplayName("Power Commander 5", "PC5")]
    [DeviceDescription("The primary PC5 module")]
    [DeviceTypeID(1)]
    public sealed class PC5Device : BaseDevice
    {
        /// <summary>
        /// Forwards index and channels to BaseDevice and builds DisplayImage from the pc5 resource.
        /// </summary>
        public PC5Device(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.pc5);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // Under ImageLock a null DisplayImage is rebuilt, and the info then gets its own
            // Bitmap copy, not the shared one.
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
