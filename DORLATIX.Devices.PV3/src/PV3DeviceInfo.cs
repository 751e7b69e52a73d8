/*
 * Adds display metadata to the serial number: the override only forwards to the base property, so
 * property views pick up its DisplayName and Description attributes.
 */
using System;
using System.ComponentModel;

namespace DORLATIX.Devices.PV3
{
    public class PV3DeviceInfo : DeviceInfo
    {
        [DisplayName("Serial Number")]
        [Description("The serial number of the connected PV3 device")]
        public override String SerialNumber
        {
            get
            {
                return base.SerialNumber;
            }
            set
            {
                base.SerialNumber = value;
            }
        }

        public PV3DeviceInfo()
        {

        }
    }
}
