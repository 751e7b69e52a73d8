/*
 * Associates a sealed BaseDevice type with type ID 9 and the shared provider, preprocessor and
 * validator, and adds only a device picture to the base info.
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
    [DeviceDisplayName("Dyna 3000", "D3K")]
    [DeviceDescription("The primary Lorreria 3000 module")]
    [DeviceTypeID(9)]
    public sealed class Dyna3KDevice : BaseDevice
    {
        /// <summary>
        /// Forwards both arguments to BaseDevice, then loads DisplayImage from the dyna3000
        /// resource.
        /// </summary>
        public Dyna3KDevice(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.dyna3000);
        }

        /// <summary>
        /// Starts from base.GetInfo, which must be a DeviceInfo, since the as-cast would otherwise
        /// yield null and the Image assignment would throw.
        /// </summary>
        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // The lock covers rebuilding a null DisplayImage and copying it, so callers never
            // receive the shared bitmap.
            lock (this.ImageLock)
            {
                if (this.DisplayImage == null)
                {
                    this.DisplayImage = new Bitmap(Resources.dyna3000);
                }
                (d as DeviceInfo).Image = new Bitmap(this.DisplayImage);
            }
            return d;
        }
    }
}
