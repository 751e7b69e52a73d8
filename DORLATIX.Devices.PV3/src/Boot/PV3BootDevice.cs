/*
 * Represents the bootloader-mode device in the device framework. Its class attributes supply
 * configuration and display data, its Guid comes from the attached PV3BootDriver, and GetInfo
 * builds a PV3BootloaderDeviceInfo carrying a shared icon.
 */
using DORLATIX.Design;
using DORLATIX.Devices.Configs;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;

namespace DORLATIX.Devices.PV3.Boot
{
    /// <summary>
    /// Device implementation of the PV Boot
    /// </summary>
    [ConfigurationProvider("Power Vision Bootloader")]
    [DeviceDisplayName("Power Vision Bootloader", "PV")]
    [DeviceDescription("Power Vision Reflash Device Bootloader")]
    [DeviceCompany("Brirolio Research Inc")]
    [DeviceTypeID(104)] // 0x0068
    [SuppressUnmanagedCodeSecurity]
    public class PV3BootDevice : Device
    {
        #region Attributes

        /// <summary>
        /// Loaded once for the type and shared by every instance, so GetInfo hands out this same
        /// Bitmap object each time.
        /// </summary>
        private static readonly Bitmap pv_icon_48 = Properties.Resources.PWR_Vis_ver_3_48;

        #endregion Attributes

        /// <summary>
        /// Interface unique path
        /// </summary>
        public string Path { get; internal set; }

        /// <summary>
        /// Interface provided Device GUID
        /// </summary>
        public Guid Guid
        {
            get
            {
                // Stays Guid.Empty when GetDriver yields null or a driver of another type, so
                // callers always get a value.
                Guid guid = Guid.Empty;

                var drv = GetDriver() as PV3BootDriver;
                if (drv != null)
                {
                    guid = drv.Guid;
                }

                return guid;
            }
        }

        /// <summary>
        /// Constructor for PV3BootDevice
        /// </summary>
        public PV3BootDevice(byte index) : base(index) { }

        public override IDeviceInfo GetInfo()
        {
            var info = new PV3BootloaderDeviceInfo();
            GetDeviceInfo(info);
            // Set after GetDeviceInfo has run, so the returned info carries this icon.
            info.Image = pv_icon_48;
            return info;
        }
    }

    public class PV3BootloaderDeviceInfo : DeviceInfo
    {
        #region Properties
        [System.ComponentModel.DisplayName("Serial Number")]
        [System.ComponentModel.Description("The serial number of the connected Power Vision device")]
        public new String SerialNumber
        {
            get { return base.SerialNumber; }
            set { base.SerialNumber = value; }
        }
        #endregion Properties
    }
}
