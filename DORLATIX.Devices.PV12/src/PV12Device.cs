/*
 * Represents one PV12 unit and passes most work to the PV12Driver that GetDriver returns. GetInfo
 * builds a PV12DeviceInfo from the cached USB info response and a serial number read once from the
 * unit. SendBinary, the ECU lookup and the seed/key exchange forward to the driver and return a
 * failure code when no PV12 driver is present. GetChannelInfo lists the O2 channels this unit
 * provides. A static helper finds the unit's mounted drive letter through WMI queries run on a
 * pool thread, waiting at most one second.
 */
namespace DORLATIX.Devices.PV12
{
  using DORLATIX.Channels;
  using DORLATIX.Diagnostics;
  using DORLATIX.Devices;
  using DORLATIX.Devices.Configs;
  using DORLATIX.Devices.Providers;
  using DORLATIX.Reflash.definition;
  using DORLATIX.Utils;
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using System.Management;
  using System.Security;

  [DeviceTypeID((ushort)DeviceType.PowerVisionCX8)]
  [DeviceDisplayName("Power Vision CX", "PV-CX")]
  [DeviceDescription("Power Vision CX Reflash Tool")]
  [DeviceCompany("Brirolio Research Inc")]
  [ConfigurationProvider("Power Vision CX")]
  [SuppressUnmanagedCodeSecurity]
  public class PV12Device : BasePV12Device, IO2SensorProvider
  {
    private const string DRIVE_MODEL = "BRIROLIO POWER VISION LTE USB Device";

    internal USB_DEVICE_INFO_RESPONSE DeviceInfo { get; set; }

    public bool HasDeviceInfo
    {
      get { return DeviceInfo.result == CommandResult.OK; }
    }

    public Version DeviceInfo_MainAppFWVersion
    {
      get
      {
        return new Version(DeviceInfo.mainAppVersion[0], DeviceInfo.mainAppVersion[1], DeviceInfo.mainAppVersion[2], DeviceInfo.mainAppVersion[3]);
      }
    }
    public Version DeviceInfo_BootAppFWVersion
    {
      get
      {
        return new Version(DeviceInfo.bootAppVersion[0], DeviceInfo.bootAppVersion[1], DeviceInfo.bootAppVersion[2], DeviceInfo.bootAppVersion[3]);
      }
    }

    public string Path { get; internal set; }


    private static readonly Bitmap pv_icon_48 = Properties.Resources.pc_cx_icon48;
    /// <summary>
    /// Read from this unit once, on the first GetInfo call. A null result is retried on the next
    /// GetInfo call.
    /// </summary>
    private string SerialNumber = null;

    public PV12Device(byte index) : base(index)
    {

    }

    public override IDeviceInfo GetInfo()
    {
      var device = new PV12DeviceInfo();
      // Fills the common fields first; the lines below then set the image, guid, versions and
      // serial.
      GetDeviceInfo(device);

      device.Image = pv_icon_48;


      if (SerialNumber == null)
      {
        SerialNumber = GetSerialNumber();
      }
       
      device.Guid = DeviceGuid;

      // When the info response was not OK, both version fields are left unset rather than built
      // from an unfilled buffer.
      if (HasDeviceInfo)
      {
        device.FirmwareVersion = DeviceInfo_MainAppFWVersion;
        device.BootloaderVersion = DeviceInfo_BootAppFWVersion;
      }

      device.SerialNumber = SerialNumber;

      return device;
    }

    public static string GetPV12DriveLetter()
    {
      string retval = null;
      Logger.Log("Attempting to get PV12 Drive Letter...");

      // The event lets the calling thread wait for the WMI walk for up to one second; retval is
      // written by the worker thread.
      using (System.Threading.ManualResetEvent resetEvent = new System.Threading.ManualResetEvent(false))
      {
        System.Threading.ThreadPool.QueueUserWorkItem((userState) =>
        {
          try
          {
            using (ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive"))
            {
              foreach (ManagementObject m in query.Get())
              {
                if (m["Model"] != null)
                {
                  var model = m["Model"].ToString();
                  // Only disks whose WMI Model equals DRIVE_MODEL exactly are followed; disks with
                  // a null Model are skipped.
                  if (DRIVE_MODEL.Equals(model))
                  {
                    String deviceId = m["DeviceID"].ToString();
                    // WQL string literals need backslashes doubled and quotes escaped, so
                    // \\.\PHYSICALDRIVE2 becomes \\\\.\\PHYSICALDRIVE2 before it is placed in the
                    // quoted key below.
                    deviceId = deviceId.Replace("\\", "\\\\").Replace("\"", "\\\"");
                    int diskIndex = int.Parse(m["Index"].ToString());

                    try
                    {
                      // Walks disk to partitions, then each partition to its logical disks, which
                      // carry the drive letter.
                      using (ManagementObjectSearcher queryPartitionDrive = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DiskDrive.DeviceID=\"" + deviceId + "\"} WHERE AssocClass = Win32_DiskDriveToDiskPartition"))
                      {
                        foreach (ManagementObject p in queryPartitionDrive.Get())
                        {
                          var partId = p["DeviceID"].ToString().Replace("\\", "\\\\").Replace("\"", "\\\"");
                          using (ManagementObjectSearcher queryLogicalDrive = new ManagementObjectSearcher("ASSOCIATORS OF {Win32_DiskPartition.DeviceID=\"" + partId + "\"} WHERE AssocClass = Win32_LogicalDiskToPartition"))
                          {


                            foreach (ManagementObject l in queryLogicalDrive.Get())
                            {
                              var logDrive = l["DeviceID"].ToString();
                              // The first logical disk found, e.g. "E:", becomes the result and
                              // releases the waiting caller; break leaves only this partition's
                              // loop.
                              retval = logDrive;
                              resetEvent.Set();
                              break;
                            }
                          }
                        }
                      }
                    }
                    catch (ManagementException ex)
                    {
                      Logger.Log(ex);
                    }
                  }
                }
              }
            }
          }
          catch (Exception e)
          {
            Logger.Log(e);
          }
        });

        // When no matching drive is found the event is never set, so the caller waits the full
        // second and gets null.
        if(resetEvent.WaitOne(1000))
        {
          Logger.Log("Got PV12 drive letter!");
        }
        else
        {
          Logger.Log("Getting PV12 drive letter took longer than 1 second, operation timed out.");
        }
      }

      return retval;
    }

    public override CommandResult SendBinary(string fullFilePath)
    {
      CommandResult retval = CommandResult.ERR_UNKNOWN;

      var sbShortFile = new System.Text.StringBuilder(255);
      // GetShortPathName returns zero when the path cannot be converted, which is reported as
      // ERR_FILESYSTEM; otherwise the short 8.3 form is sent to the driver's write command.
      if (DORLATIX.Win32.Kernel32.GetShortPathName(fullFilePath, sbShortFile, 255) > 0)
      {
        // When the driver is not a PV12Driver, the result stays ERR_UNKNOWN.
        var drv = GetDriver() as PV12Driver;
        if (drv != null)
        {
          retval = drv.TellWriteFile(sbShortFile.ToString());
        }
      }
      else
      {
        retval = CommandResult.ERR_FILESYSTEM;
        Logger.Log("Short path length invalid.");
      }

      return retval;
    }

    public override CommandResult GetConnectedEcuID(out EcuID id)
    {
      id = new EcuID();

      // The code steps up: ERR_USB_IO with no PV12 driver, ERR_OBD_IO when the driver has no tune
      // compatibility yet, and OK once it has one.
      CommandResult retval = CommandResult.ERR_USB_IO;
      var drv = GetDriver() as PV12Driver;
      if (drv != null)
      {
        retval = CommandResult.ERR_OBD_IO;
        if (drv.TuneCompatibility != null)
        {
          id.TuneCompat = drv.TuneCompatibility;
          retval = CommandResult.OK;
        }
      }

      return retval;
    }

    /// <summary>
    /// The unit streams its own channels in channel packets; it has no command to list, pick,
    /// start or stop them.
    /// </summary>
    public override CommandResult GetSupportedChannels(List<string> supported) { return CommandResult.SW_ERROR_COMMAND_NOT_SUPPORTED; }
    public override CommandResult GetSelectedChannels(List<string> selected) { return CommandResult.SW_ERROR_COMMAND_NOT_SUPPORTED; }
    public override CommandResult BeginStreamingChannels() { return CommandResult.SW_ERROR_COMMAND_NOT_SUPPORTED; }
    public override CommandResult EndStreamingChannels() { return CommandResult.SW_ERROR_COMMAND_NOT_SUPPORTED; }

    /// <summary>
    /// Returns the raw seed bytes; seed stays null on any non-OK result.
    /// </summary>
    public CommandResult GetSeed(out byte[] seed)
    {
      CommandResult retval = CommandResult.ERR_UNKNOWN;
      seed = null;

      var drv = GetDriver() as PV12Driver;
      if (drv != null)
      {
        byte[] tmp_seed;
        retval = drv.TryGetUnmarriageSeed(out tmp_seed);
        if (retval == CommandResult.OK)
        {
          seed = tmp_seed;
        }
      }

      return retval;
    }

    /// <summary>
    /// Same seed as GetSeed, but as Base64 text, the same encoding SendUnmarriageKey decodes.
    /// </summary>
    public CommandResult GetSeedString(out string seed)
    {
      CommandResult retval = CommandResult.ERR_UNKNOWN;
      seed = null;

      var drv = GetDriver() as PV12Driver;

      if (drv != null)
      {
        byte[] tmp_seed;
        retval = drv.TryGetUnmarriageSeed(out tmp_seed);
        if (retval == CommandResult.OK)
        {
          seed = Convert.ToBase64String(tmp_seed);
        }
      }

      return retval;
    }

    public override CommandResult SendUnmarriageKey(string key)
    {
      CommandResult retVal = CommandResult.ERR_UNKNOWN;

      PV12Driver drv = GetDriver() as PV12Driver;

      if (drv != null)
      {
        // Convert.FromBase64String throws FormatException when the key is not valid Base64.
        byte[] keyBytes = Convert.FromBase64String(key);

        retVal = drv.TrySendUnmarriageKey(keyBytes);
      }

      return retVal;
    }

    public void JumpToBoot()
    {
      PV12Driver drv = GetDriver() as PV12Driver;

      drv.JumpToBoot();
    }

    public string GetSerialNumber()
    {
      PV12Driver drv = GetDriver() as PV12Driver;
      byte[] serBytes;

      // The serial comes from the driver as a raw byte field.
      CommandResult res = drv.TryReadSerial(out serBytes);

      if (res == CommandResult.OK)
      {
        // A field of only 0x00 or 0xFF bytes counts as blank; returning null lets GetInfo try
        // again on a later call.
        if (serBytes.All(b => b == 0 || b == 255))
        {
          return null;
        }

        // Decodes as UTF-8 and strips NUL padding from both ends.
        return System.Text.Encoding.UTF8.GetString(serBytes).Trim('\0');
      }

      return null;
    }

    /// <summary>
    /// Builds O2 entries with this device as provider: linearized and factory-linearized channels,
    /// each at index 0 and only when available, then every VSR channel.
    /// </summary>
    public IEnumerable<O2ChannelInfo> GetChannelInfo()
    {
      List<O2ChannelInfo> retVal = new List<O2ChannelInfo>();

      var o2Lin = new ChannelID((SourceTypeID)ID.Type, this.ID.Index, (uint)DJSensorChannelID.LinearizedO2, (ChannelTypeID)DJSensorChannelType.DecimalVoltsValue);
      var o2Heater = new ChannelID((SourceTypeID)ID.Type, this.ID.Index, (uint)DJSensorChannelID.WBOHeaterResistance, ChannelTypeID.IntegerUnitlessValue);
      O2ChannelInfo lin = new O2ChannelInfo(0, false, o2Lin, o2Heater, O2ChannelType.Simple, false);
      lin.Provider = this;

      if (o2Lin.IsAvailable())
      {
        retVal.Add(lin);
      }

      var o2LinFactory = new ChannelID((SourceTypeID)ID.Type, this.ID.Index, (uint)DJSensorChannelID.LinearizedO2Factory, (ChannelTypeID)DJSensorChannelType.DecimalVoltsValue);
      var o2HeaterFactory = new ChannelID((SourceTypeID)ID.Type, this.ID.Index, (uint)DJSensorChannelID.WBOHeaterResistanceFactory, ChannelTypeID.IntegerUnitlessValue);

      O2ChannelInfo linFac = new O2ChannelInfo(0, false, o2LinFactory, o2Heater, O2ChannelType.Simple, false);
      linFac.Provider = this;

      if (o2LinFactory.IsAvailable())
      {
        retVal.Add(linFac);
      }

      // VSR entries are numbered from 2 in ascending SourceChannel order, so three VSR channels
      // get 2, 3 and 4.
      int index = 2;
      foreach (var channel in DORLATIX.Channels.ChannelManager.GetAvailibleChannelIDs(SourceTypeID.PowerVision12).Where(c => c.ChannelType == ChannelTypeID.VSR).OrderBy(c => c.SourceChannel))
      {
        O2ChannelInfo vsr = new O2ChannelInfo(index++, calFactory: false, channel, calibrationHeater: null, O2ChannelType.VSR, calFac: false);
        vsr.Provider = this;
        retVal.Add(vsr);
      }

      return retVal;
    }

    public bool SetHeaterState(DORLATIX.Devices.Providers.O2ChannelInfo channel, bool on)
    {
      return true; //There's no heater to actuate
    }
  }
}
