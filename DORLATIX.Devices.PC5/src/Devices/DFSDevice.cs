/*
 * Attributes bind this sealed BaseDevice type to type ID 805 and the shared provider, preprocessor
 * and validator; the class itself only adds a device picture.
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
    [DeviceDisplayName("Lorreria FS", "DFS")]
    [DeviceDescription("The primary Lorreria FS module")]
    [DeviceTypeID(805)]
    public sealed class DFSDevice : BaseDevice
    {
        /// <summary>
        /// Index and channels go to BaseDevice unchanged; DisplayImage is then created from the dfs
        /// resource.
        /// </summary>
        public DFSDevice(byte index, bool channels)
            : base(index, channels)
        {
            this.DisplayImage = new Bitmap(Resources.dfs);
        }

        public override IDeviceInfo GetInfo()
        {
            var d = base.GetInfo();
            // The null check, rebuild and copy run under ImageLock, and the info receives its own
            // Bitmap, not DisplayImage.
            lock (this.ImageLock)
            {
                if (this.DisplayImage == null)
                {
                    this.DisplayImage = new Bitmap(Resources.dfs);
                }
                (d as DeviceInfo).Image = new Bitmap(this.DisplayImage);
            }
            return d;
        }
    }
}
