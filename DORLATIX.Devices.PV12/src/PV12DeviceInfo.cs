/*
 * Device info record for a PV12 unit: adds a bootloader version, and overrides SerialNumber,
 * passing through to the base, only to attach display attributes.
 */
using DORLATIX.Devices;
using System;
using System.ComponentModel;


namespace DORLATIX.Devices.PV12
{
  public class PV12DeviceInfo : DeviceInfo
  {

    [DisplayName("Serial Number")]
    [Description("The serial number of the connected POD 300 device")]
    public override string SerialNumber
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

    [DisplayName("Bootloader Version")]
    [Description("The bootloader application version.")]
    public Version BootloaderVersion { get; set; }
  }
}
