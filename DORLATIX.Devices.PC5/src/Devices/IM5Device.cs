/*
 * Marks a sealed BaseDevice type with type ID 3 and the shared provider, preprocessor and
 * validator; beyond the base class it only supplies a device picture.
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
    [DeviceDisplayName("Ignition Module", "IM5")]
    [DeviceDescription("The igntion PC5 module")]
    [DeviceTypeID(3)]
    public sealed class IM5Device : BaseDevice
    {
        /// <summary>
        /// Both arguments go to BaseDevice unchanged; DisplayImage then comes from the pc5
        /// resource.
        /// </summary>
        public IM5Device(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.pc5);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // Under the lock DisplayImage is recreated if null and copied, so the info never
            // shares the device's bitmap.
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
