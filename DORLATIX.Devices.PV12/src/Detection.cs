/*
 * Checks the host for listed running processes, an attached debugger and listed USB hardware, and
 * reports what it finds as text or as a device list. DetectRunning scans process names and the
 * debugger flag. DetectConnected lists Plug and Play entities through WMI in GetUSBDevices, pulls
 * vendor and product IDs out of each device ID in GetHidInfo, and compares them with the table the
 * constructor fills. The two Detect methods share only that table and the name list, so they can
 * be called in either order and repeatedly.
 */
using DORLATIX.Devices.Comms.Hid;
using DORLATIX.Diagnostics;
using SD = System.Diagnostics;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;

namespace DORLATIX.Devices.PV12
{
    internal class Detection
    {
        /// <summary>
        /// Captures the four hex digits after VID_ and after PID_ as groups 1 and 2; Match is not
        /// anchored, so the pair is found anywhere in the string, e.g. USB\VID_0403&amp;PID_6001\X
        /// gives 0403 and 6001.
        /// </summary>
        private static readonly Regex idPattern = new Regex(".*?VID_([a-fA-F0-9]{4})&PID_([a-fA-F0-9]{4}).*?");
        private const string ida32bit = "idaq";
        private const string ida64bit = "idaq64";
        /// <summary>
        /// Compared in full and case-insensitively against Process.ProcessName, which has no .exe
        /// extension, so only exact names match, never prefixes.
        /// </summary>
        private string[] suspiciousProcesses = { ida32bit, ida64bit, "dotPeek32", "dotPeek64", "ildasm", "progppcz" };
        /// <summary>
        /// Vendor/product pairs to flag; a ProductId of 0 acts as a wildcard in DetectConnected,
        /// matching any product of that vendor.
        /// </summary>
        private List<HidInfo> suspiciousDevices = new List<HidInfo>();
        internal Detection()
        {
            // The hex strings are parsed with HexNumber, so C72 becomes 3186; Path only labels the
            // entry and is never compared.
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("C72", System.Globalization.NumberStyles.HexNumber),
                ProductId = 0,
                Path = "PEAK Systems device (PCAN)"
            });
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("1CBE", System.Globalization.NumberStyles.HexNumber),
                ProductId = int.Parse("166", System.Globalization.NumberStyles.HexNumber),
                Path = "CANAL USB2CAN"
            });
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("0403", System.Globalization.NumberStyles.HexNumber),
                ProductId = int.Parse("0232", System.Globalization.NumberStyles.HexNumber),
                Path = "FTDI Serial Converter"
            });
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("0403", System.Globalization.NumberStyles.HexNumber),
                ProductId = int.Parse("1060", System.Globalization.NumberStyles.HexNumber),
                Path = "FTDI JTAG Adapter"
            });
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("0403", System.Globalization.NumberStyles.HexNumber),
                ProductId = int.Parse("6001", System.Globalization.NumberStyles.HexNumber),
                Path = "FTDI FT232 Serial (UART) IC (Could also be ELM 327 interface)"
            });
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("0403", System.Globalization.NumberStyles.HexNumber),
                ProductId = int.Parse("6007", System.Globalization.NumberStyles.HexNumber),
                Path = "FTDI Serial Converter"
            });
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("0403", System.Globalization.NumberStyles.HexNumber),
                ProductId = int.Parse("6008", System.Globalization.NumberStyles.HexNumber),
                Path = "FTDI Serial Converter"
            });
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("0403", System.Globalization.NumberStyles.HexNumber),
                ProductId = int.Parse("6009", System.Globalization.NumberStyles.HexNumber),
                Path = "FTDI Serial Converter"
            });
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("0403", System.Globalization.NumberStyles.HexNumber),
                ProductId = int.Parse("8140", System.Globalization.NumberStyles.HexNumber),
                Path = "FTDI Vehicle Explorer Interface"
            });
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("0403", System.Globalization.NumberStyles.HexNumber),
                ProductId = int.Parse("9F80", System.Globalization.NumberStyles.HexNumber),
                Path = "FTDI Ewert CAN Adapter"
            });
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("0403", System.Globalization.NumberStyles.HexNumber),
                ProductId = int.Parse("a9a0", System.Globalization.NumberStyles.HexNumber),
                Path = "FTDI FT2232D - Dual UART/FIFO IC - FTDI"
            });
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("0403", System.Globalization.NumberStyles.HexNumber),
                ProductId = int.Parse("ecd9", System.Globalization.NumberStyles.HexNumber),
                Path = "FTDI miControl miCAN-stick"
            });
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("0403", System.Globalization.NumberStyles.HexNumber),
                ProductId = int.Parse("f0c9", System.Globalization.NumberStyles.HexNumber),
                Path = "FTDI SPROG-DCC CAN-USB"
            });
            this.suspiciousDevices.Add(new HidInfo()
            {
                VendorId = int.Parse("4BA", System.Globalization.NumberStyles.HexNumber),
                ProductId = 0,
                Path = "TouCAN device"
            });
        }

        /// <summary>
        /// Returns true with runningInfo set to comma-separated KEY=value pairs, e.g.
        /// NAME=a,WINDOWTITLE=b,DEBUGGER_ATTACHED=TRUE,USERNAME=u,DOMAINNAME=d; when nothing is
        /// found it returns false and runningInfo stays null.
        /// </summary>
        internal bool DetectRunning(out string runningInfo)
        {
            //check the list of suspicious instruments
            bool found = false;
            StringBuilder buffer = new StringBuilder();
            foreach (SD.Process process in SD.Process.GetProcesses())
            {
                // Reading ProcessName or MainWindowTitle can throw for a process that has exited
                // or cannot be queried; the exception is logged and the loop goes on, so one such
                // process does not stop the scan.
                try
                {
                    string procName = process.ProcessName;
                    if (suspiciousProcesses.Any(p => p.Equals(procName, StringComparison.OrdinalIgnoreCase)))
                    {
                        found = true;
                        // Each matching process adds its own pair, so two instances of a listed
                        // program appear twice.
                        buffer.AppendFormat("NAME={0},WINDOWTITLE={1},", procName, process.MainWindowTitle);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                }
            }

            // Set only after the loop because the out parameter must be assigned on every path; it
            // stays null unless found becomes true.
            runningInfo = null;
            // An attached debugger is enough to report, even when no listed process is running.
            if (SD.Debugger.IsAttached)
            {
                found = true;
                buffer.Append("DEBUGGER_ATTACHED=TRUE,");
            }

            if (found)
            {
                // User and domain names are added only when something was found, with no trailing
                // comma since this is the last pair.
                buffer.AppendFormat("USERNAME={0},DOMAINNAME={1}", System.Environment.UserName, System.Environment.UserDomainName);
                runningInfo = buffer.ToString();
            }

            return found;
        }

        /// <summary>
        /// Appends to detectedDevices without clearing it, so the caller's list grows across calls;
        /// the result is true if this call added at least one device.
        /// </summary>
        internal bool DetectConnected(List<HidInfo> detectedDevices)
        {
            bool found = false;
            foreach (var info in GetHidInfo(GetUSBDevices()))
            {
                // FirstOrDefault stops at the first fitting table entry, so each PnP entry is
                // added at most once; e.g. vendor 0x04BA (1210) with any product matches the 4BA
                // row because its ProductId is 0.
                if (suspiciousDevices.FirstOrDefault(d => d.VendorId == info.VendorId && (d.ProductId == info.ProductId || d.ProductId == 0)) != null)
                {
                    detectedDevices.Add(info);
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Keeps only entries whose DeviceID holds a VID_xxxx&amp;PID_xxxx pair and converts both
        /// groups from base 16, e.g. 0403 and 6001 become 1027 and 24577; Description becomes Path.
        /// </summary>
        private static List<HidInfo> GetHidInfo(List<USBDeviceInfo> usbInfos)
        {
            List<HidInfo> res = new List<HidInfo>();
            foreach (USBDeviceInfo infos in usbInfos)
            {
                Match match = idPattern.Match(infos.DeviceID);
                if (match.Success)
                {
                    HidInfo hidInfo = new HidInfo();
                    hidInfo.VendorId = Convert.ToInt32(match.Groups[1].Value, 16);
                    hidInfo.ProductId = Convert.ToInt32(match.Groups[2].Value, 16);
                    hidInfo.Path = infos.Description;
                    res.Add(hidInfo);
                }
            }
            return res;
        }

        /// <summary>
        /// Queries every Win32_PnPEntity, not only USB devices; filtering to entries with vendor
        /// and product IDs happens in GetHidInfo. The using blocks dispose the searcher and the
        /// collection after the properties are copied out.
        /// </summary>
        private static List<USBDeviceInfo> GetUSBDevices()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();
            using (var searcher = new ManagementObjectSearcher("Select * From Win32_PnPEntity"))
            using (var collection = searcher.Get())
            {
                foreach (ManagementBaseObject item in collection)
                {
                    devices.Add(
                        new USBDeviceInfo(
                        (string)item.GetPropertyValue("DeviceID"),
                        (string)item.GetPropertyValue("PNPDeviceID"),
                        (string)item.GetPropertyValue("Description")
                        )
                        );
                }
            }
            return devices;
        }

        /// <summary>
        /// Holds the WMI string properties copied out, so the list stays usable after the
        /// management objects are disposed.
        /// </summary>
        private class USBDeviceInfo
        {
            public USBDeviceInfo(string deviceID, string pnpDeviceID, string description)
            {
                this.DeviceID = deviceID;
                this.PnpDeviceID = pnpDeviceID;
                this.Description = description;
            }
            public string DeviceID { get; private set; }
            public string PnpDeviceID { get; private set; }
            public string Description { get; private set; }
        }
    }
}
