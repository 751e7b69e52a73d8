/*
 * Marks a sealed BaseDevice type with type ID 810 and the shared provider, preprocessor and
 * validator; its only added job is putting a picture into the info from BaseDevice.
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
    [DeviceDisplayName("Brirolio Fuel Controller 6", "DFC6")]
    [DeviceDescription("The primary DFC6 module")]
    [DeviceTypeID(810)]
    public sealed class DFC6Device : BaseDevice
    {
        /// <summary>
        /// Both arguments reach BaseDevice as given; the constructor then builds DisplayImage from
        /// the dfc5 resource.
        /// </summary>
        public DFC6Device(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.dfc5);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // The lock keeps the null check, rebuild and copy together, and callers get a new
            // Bitmap, never DisplayImage itself.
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
