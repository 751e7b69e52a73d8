/*
 * Defines a sealed BaseDevice type with type ID 813 that names its own configuration provider
 * string, unlike the sibling device classes, while keeping the shared preprocessor and validator
 * and adding a device picture.
 */
namespace DORLATIX.Devices.PC5.Devices
{
    using DORLATIX.Devices.Configs;
    using DORLATIX.Devices.PC5.Configs;
    using DORLATIX.Devices.PC5.Configs.DataFiles;
    using DORLATIX.Devices.PC5.Properties;
    using System.Drawing;

    [ConfigurationProvider("Invalid PC5 Configuration Provider")]
    [DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
    [DeviceDataFileValidator(typeof(PC5DataFileValidator))]
    [DeviceDisplayName("Invalid Power Commander", "Invalid PC")]
    [DeviceDescription("An invalid PC5 module")]
    [DeviceTypeID(813)]
    public sealed class InvalidDevice : BaseDevice
    {
        /// <summary>
        /// Passes index and channels through to BaseDevice, then creates DisplayImage from the pc5
        /// resource.
        /// </summary>
        public InvalidDevice(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.pc5);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // Holding ImageLock, rebuilds a null DisplayImage and gives the info a separate copy.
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
