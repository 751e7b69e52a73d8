/*
 * Binds a sealed BaseDevice type to type ID 812 and the shared provider, preprocessor and
 * validator, extending the base device info only with a picture.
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
    [DeviceDisplayName("Power Commander Fuel Controller 6", "PCFC6")]
    [DeviceDescription("The primary PCFC6 module")]
    [DeviceTypeID(812)]
    public sealed class PCFC6Device : BaseDevice
    {
        /// <summary>
        /// Index and channels go straight to BaseDevice, and DisplayImage is then built from the
        /// pcfc resource.
        /// </summary>
        public PCFC6Device(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.pcfc);
        }

        /// <summary>
        /// Depends on base.GetInfo yielding a DeviceInfo, since the as-cast otherwise returns null
        /// and setting Image throws.
        /// </summary>
        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // The lock keeps rebuilding and copying DisplayImage together, so the caller's Bitmap
            // is independent of it.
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
