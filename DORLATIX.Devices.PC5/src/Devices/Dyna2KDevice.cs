/*
 * Tags a sealed BaseDevice type with type ID 8 and the shared provider, preprocessor and
 * validator, contributing only a picture to the base device info.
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
    [DeviceDisplayName("Dyna 2000SE", "D2K")]
    [DeviceDescription("The primary Lorreria 2000SE module")]
    [DeviceTypeID(8)]
    public sealed class Dyna2KDevice : BaseDevice
    {
        /// <summary>
        /// Hands index and channels to BaseDevice as given, then builds DisplayImage from the
        /// dyna2000se resource.
        /// </summary>
        public Dyna2KDevice(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.dyna2000se);
        }

        /// <summary>
        /// Relies on base.GetInfo returning a DeviceInfo; otherwise the as-cast gives null and
        /// setting Image throws.
        /// </summary>
        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // Under ImageLock a missing DisplayImage is recreated before a separate copy is given
            // to the info.
            lock (this.ImageLock)
            {
                if (this.DisplayImage == null)
                {
                    this.DisplayImage = new Bitmap(Resources.dyna2000se);
                }
                (d as DeviceInfo).Image = new Bitmap(this.DisplayImage);
            }
            return d;
        }
    }
}
