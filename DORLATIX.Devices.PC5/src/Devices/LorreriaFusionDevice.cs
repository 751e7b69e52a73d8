/*
 * Adds a device picture on top of BaseDevice: the constructor loads it once, and GetInfo gives
 * each caller a copy taken under ImageLock, rebuilding the picture first if it is null.
 */
namespace DORLATIX.Devices.PC5.Devices
{
    using DORLATIX.Devices.Configs;
    using DORLATIX.Devices.PC5.Configs;
    using DORLATIX.Devices.PC5.Configs.DataFiles;
    using DORLATIX.Devices.PC5.Properties;
    using System.Drawing;

    /// <summary>
    /// Type ID 803 uses the lorreriaFusion picture with the shared PC5 provider, preprocessor and
    /// validator.
    /// </summary>
    [ConfigurationProvider("PC5 Configuration Provider")]
    [DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
    [DeviceDataFileValidator(typeof(PC5DataFileValidator))]
    [DeviceDisplayName("Lorreria Fusion EFI", "Fusion EFI")]
    [DeviceDescription("The primary Fusion EFI module")]
    [DeviceTypeID(803)]
    public sealed class LorreriaFusionDevice : BaseDevice
    {
        /// <summary>
        /// Index and channels reach BaseDevice unchanged before DisplayImage is set.
        /// </summary>
        public LorreriaFusionDevice(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.lorreriaFusion);
        }

        /// <summary>
        /// Requires base.GetInfo to return a DeviceInfo; any other IDeviceInfo makes the as-cast
        /// null and the Image assignment throw.
        /// </summary>
        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // Keeping the null check and copy under one lock stops another holder of ImageLock
            // from changing DisplayImage between them, and the copy leaves DisplayImage with the
            // device.
            lock (this.ImageLock)
            {
                if (this.DisplayImage == null)
                {
                    this.DisplayImage = new Bitmap(Resources.lorreriaFusion);
                }
                (d as DeviceInfo).Image = new Bitmap(this.DisplayImage);
            }
            return d;
        }
    }
}
