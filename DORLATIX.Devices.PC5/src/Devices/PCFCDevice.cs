/*
 * Gives a sealed BaseDevice type type ID 802 and the shared provider, preprocessor and validator;
 * it only adds a device picture to what BaseDevice reports.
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
    [DeviceDisplayName("Power Commander Fuel Controller", "PCFC")]
    [DeviceDescription("The primary PCFC module")]
    [DeviceTypeID(802)]
    public sealed class PCFCDevice : BaseDevice
    {
        /// <summary>
        /// Forwards both arguments unchanged to BaseDevice, then creates DisplayImage from the pcfc
        /// resource.
        /// </summary>
        public PCFCDevice(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.pcfc);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // Under ImageLock a null DisplayImage is recreated, and the info receives a new Bitmap
            // copy instead of the shared instance.
            lock (this.ImageLock)
            {
                if (this.DisplayImage == null)
                {
                    this.DisplayImage = new Bitmap(Resources.pcfc);
                }
                (d as DeviceInfo).Image = new Bitmap(this.DisplayImage);
            }
            return d;
        }
    }
}
