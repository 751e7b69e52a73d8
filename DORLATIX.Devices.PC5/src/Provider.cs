/*
 * Defines property-grid types, provider plugins for each board, and USB discovery for a family of
 * devices. ErrorEntry values are shown through two converters: an array of them is summarised as a
 * count, and each entry expands under an empty caption. Each provider passes a product ID, a CAN
 * ID and one or more board IDs to its generic base. PC5DeviceDiscoverer is a lazily created
 * singleton that receives HID discovery results. For each new vendor-matched USB path it opens a
 * temporary device, reads the Guid and boot info, and calls the handler subscribed for that board
 * ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DORLATIX.Channels;
using DORLATIX.Design;
using DORLATIX.Devices.Comms.Hid;
using DORLATIX.Devices.Discovery;
using DORLATIX.Devices.Drivers;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Diagnostics;
using DORLATIX.Extensibility.Plugins;
using DORLATIX.Files.Binary;
using DORLATIX.Localization;
using DORLATIX.Maps;
using DORLATIX.Utils;

namespace DORLATIX.Devices.PC5
{
    #region "Duplicated code"

    /// <summary>
    /// One device error as shown in a property grid; DeviceErrorTypeConverter makes it expandable,
    /// so these four properties appear as child rows under an empty caption.
    /// </summary>
    [TypeConverter(typeof(DeviceErrorTypeConverter))]
    public class ErrorEntry
    {
        /// <summary>
        /// The DisplayName and Description attributes supply the label and help text that a
        /// property grid shows for each row.
        /// </summary>
        [
        DisplayName("Error Code"),
        Description("The error code of the error.")
        ]
        public uint ErrorCode
        {
            get;
            set;
        }

        [
        DisplayName("Timestamp"),
        Description("The timestamp of when the error occurred.")
        ]
        public float Timestamp
        {
            get;
            set;
        }

        [
        DisplayName("Description"),
        Description("The meaning of the device error code.")
        ]
        public string Description
        {
            get;
            set;
        }

        [
        DisplayName("Severity"),
        Description("The severity level of the device error code.")
        ]
        public string Severity
        {
            get;
            set;
        }
    }
    #endregion

    #region "TypeConverter classes"

    /// <summary>
    /// Provides barebones conversion of an array of DeviceError objects to a string representation
    /// </summary>
    public class DeviceErrorArrayTypeConverter : ArrayConverter
    {
        /// <summary>
        /// Returns a true if the destination type is a string, false for all others
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Only string is accepted, so the grid asks for a text summary and never another
            // target type.
            return destinationType == typeof(string);
        }

        /// <summary>
        /// Returns true if the source type is a string, false for all others
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // String is the only source type offered back to the grid, and ConvertFrom below
            // handles only that case.
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Converts the value to the string representation
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Builds a count caption and otherwise defers to ArrayConverter.
            if (destinationType == typeof(string))
            {
                // The value is expected to be an ErrorEntry array; the count drives the wording on
                // the next line.
                var x = (value as ErrorEntry[]).Length;
                // Singular only for exactly one, so 1 gives "1 Error" while 0 gives "0 Errors" and
                // 3 gives "3 Errors".
                return x == 1 ? string.Format("{0} Error", x) : string.Format("{0} Errors", x);
            }
            // Any destination type other than string falls back to the base array conversion.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Converts a string representation into an array of errors
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // The string's content is not parsed; a string input is answered with a fresh instance
            // of the property's declared type.
            if (value is string)
            {
                // The type comes from the property descriptor in the context, so this branch
                // relies on the grid passing a context that has one.
                return Activator.CreateInstance(context.PropertyDescriptor.PropertyType) as Array;
            }
            // Non-string inputs go to the base ExpandableObjectConverter logic.
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Provides minimal type conversion
    /// </summary>
    public class DeviceErrorTypeConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// returns true if the source type is string, false for all others
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Matches ConvertFrom below, which passes every value to the base class.
            return sourceType == typeof(string);
        }

        /// <summary>
        /// returns true if the destinationType is a string, false for all others
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // String is the only target type, and ConvertTo below returns an empty caption for it.
            return destinationType == typeof(string);
        }

        /// <summary>
        /// returns an empty string if the value is a DeviceError object
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // The parent row shows no text for an entry; its details are read from the expanded
            // child properties.
            if (destinationType == typeof(string))
                return "";
            // Non-string targets keep the base expandable-object behaviour.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Not utilized
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Only delegates; no string form of an entry is parsed here.
            return base.ConvertFrom(context, culture, value);
        }
    }
    #endregion

    /// <summary>
    /// Family-wide plugin that closes the generic PC5FamilyProvider over BaseDevice, so it is not
    /// tied to one board type.
    /// </summary>
    [
        PluginName("Power Commander 5 Family"),
        PluginCompany("Brirolio Research Inc"),
        PluginDescription("Provides communications support for PC5 Family hardware devices over CAN")
    ]
    public sealed class PC5FamilyProvider : PC5FamilyProvider<BaseDevice> { }


    #region "Device Specific Providers"

    /// <summary>
    /// The plugin attributes give the name, company and description for this provider in the plugin
    /// list.
    /// </summary>
    [
    PluginName("Power Commander 5"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for PC5 hardware devices")
    ]
    public sealed class PC5Provider : BaseProvider<PC5Device>
    {
        /// <summary>
        /// Seven board IDs share one product ID and CAN ID here, so the board ID is what separates
        /// these boards from the other providers that also use ProductID.PC5.
        /// </summary>
        public PC5Provider() : base(ProductID.PC5, CanID.PC5, BoardID.PC5, BoardID.ArcticCat, BoardID.CDI, BoardID.CDIArcticCat, BoardID.ETEC, BoardID.HC, BoardID.CDIPolaris)
        {
        }
    }

    [
    PluginName("Power Commander 6"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for PC6 hardware devices")
    ]
    public sealed class PC6Provider : BaseProvider<PC6Device>
    {
        /// <summary>
        /// The six-generation counterpart of PC5Provider, using the PC6 product and CAN IDs with
        /// six board IDs.
        /// </summary>
        public PC6Provider() : base(ProductID.PC6, CanID.PC6, BoardID.PC6, BoardID.ArcticCat6, BoardID.CDI6, BoardID.CDIArcticCat6, BoardID.HC6, BoardID.CDIPolaris6)
        {
        }
    }

    [
    PluginName("Power Commander 5 EX"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for PC5 EX hardware devices")
    ]
    public sealed class PC5ExProvider : BaseProvider<PC5ExDevice>
    {
        /// <summary>
        /// Uses the same product and CAN ID as PC5Provider, and only BoardID.PC5Ex tells the two
        /// apart.
        /// </summary>
        public PC5ExProvider() : base(ProductID.PC5, CanID.PC5, BoardID.PC5Ex)
        {
        }
    }

    [
    PluginName("Secondary Fuel Module"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for SFM hardware devices")
    ]
    public sealed class SFMProvider : BaseProvider<SFMDevice>
    {
        /// <summary>
        /// Uses its own product ID, CAN ID and board ID rather than the shared PC5 values.
        /// </summary>
        public SFMProvider() : base(ProductID.SFM, CanID.SFM, BoardID.SFM)
        {
        }
    }

    [
    PluginName("Ignition Module"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for IM5 hardware devices")
    ]
    public sealed class IM5Provider : BaseProvider<IM5Device>
    {
        /// <summary>
        /// The board ID used here is BoardID.IGN, so its name does not match the product ID's.
        /// </summary>
        public IM5Provider() : base(ProductID.IM5, CanID.IM5, BoardID.IGN)
        {
        }
    }

    [
    PluginName("MELDEVO Marine"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for CMDM hardware devices")
    ]
    public sealed class MELDEVOMarineProvider : BaseProvider<MELDEVOMarineDevice>
    {
        /// <summary>
        /// Another board behind the shared PC5 product and CAN IDs.
        /// </summary>
        public MELDEVOMarineProvider() : base(ProductID.PC5, CanID.PC5, BoardID.MELDEVOMarine)
        {
        }
    }

    [
    PluginName("Lorreria Fusion EFI"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for Lorreria Fusion hardware devices")
    ]
    public sealed class LorreriaFusionProvider : BaseProvider<LorreriaFusionDevice>
    {
        /// <summary>
        /// Shares the PC5 product and CAN IDs and is separated only by its board ID.
        /// </summary>
        public LorreriaFusionProvider() : base(ProductID.PC5, CanID.PC5, BoardID.LorreriaFusion)
        {
        }
    }

    [
    PluginName("Brirolio Fuel Controller"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for DFC5 hardware devices")
    ]
    public sealed class DFC5Provider : BaseProvider<DFC5Device>
    {
        /// <summary>
        /// Pairs the DFC5 product ID with the PC5 CAN ID.
        /// </summary>
        public DFC5Provider() : base(ProductID.DFC5, CanID.PC5, BoardID.DFC)
        {
        }
    }

    /// <summary>
    /// Its attributes repeat those of DFC5Provider, but the constructor below uses the
    /// six-generation IDs.
    /// </summary>
    [
    PluginName("Brirolio Fuel Controller"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for DFC5 hardware devices")
    ]
    public sealed class DFC6Provider : BaseProvider<DFC6Device>
    {
        /// <summary>
        /// Uses the DFC6 product ID with the PC6 CAN ID.
        /// </summary>
        public DFC6Provider() : base(ProductID.DFC6, CanID.PC6, BoardID.DFC6)
        {
        }
    }

    [
    PluginName("Two Brothers Top Tune"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for TBR hardware devices")
    ]
    public sealed class TBRProvider : BaseProvider<TBRDevice>
    {
        /// <summary>
        /// Shares the DFC5 product ID and PC5 CAN ID with several providers below, and the board ID
        /// picks this one.
        /// </summary>
        public TBRProvider() : base(ProductID.DFC5, CanID.PC5, BoardID.TBR)
        {
        }
    }

    [
    PluginName("Lorreria DFI"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for DFI hardware devices")
    ]
    public sealed class DFIProvider : BaseProvider<DFIDevice>
    {
        /// <summary>
        /// Same product and CAN IDs as TBRProvider, with a different board ID.
        /// </summary>
        public DFIProvider() : base(ProductID.DFC5, CanID.PC5, BoardID.DFI)
        {
        }
    }

    [
    PluginName("TAB Performance"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for TAB hardware devices")
    ]
    public sealed class TABProvider : BaseProvider<TABDevice>
    {
        /// <summary>
        /// DFC5 product ID, PC5 CAN ID, its own board ID.
        /// </summary>
        public TABProvider() : base(ProductID.DFC5, CanID.PC5, BoardID.TAB)
        {
        }
    }

    [
    PluginName("Welvavia RPM"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for RPM hardware devices")
    ]
    public sealed class RPMProvider : BaseProvider<RPMDevice>
    {
        /// <summary>
        /// The board ID here is BoardID.Welvavia, not a name built from the class name.
        /// </summary>
        public RPMProvider() : base(ProductID.DFC5, CanID.PC5, BoardID.Welvavia)
        {
        }
    }

    [
    PluginName("Freedom Performance Exhaust"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for FPE hardware devices")
    ]
    public sealed class FPEProvider : BaseProvider<FPEDevice>
    {
        /// <summary>
        /// Board ID BoardID.Freedom under the shared DFC5 and PC5 IDs.
        /// </summary>
        public FPEProvider() : base(ProductID.DFC5, CanID.PC5, BoardID.Freedom)
        {        }
    }

    [
    PluginName("Brirolio Fuel Moto"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for FM hardware devices")
	]
    public sealed class FMProvider : BaseProvider<FMDevice>
    {
        /// <summary>
        /// Board ID BoardID.FuelMoto under the shared DFC5 and PC5 IDs.
        /// </summary>
        public FMProvider() : base(ProductID.DFC5, CanID.PC5, BoardID.FuelMoto)
        { }
    }

    [
    PluginName("Brirolio Fuel Moto 6"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for FM6 hardware devices")
    ]
    public sealed class FM6Provider : BaseProvider<FM6Device>
    {
        /// <summary>
        /// Six-generation variant: DFC6 product ID with the PC6 CAN ID.
        /// </summary>
        public FM6Provider(): base(ProductID.DFC6, CanID.PC6, BoardID.FuelMoto6)
        {        }
    }

    [
    PluginName("Brirolio Power Commander Fuel Controller"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for PCFC hardware devices")
    ]
    public sealed class PCFCProvider : BaseProvider<PCFCDevice>
    {
        /// <summary>
        /// DFC5 product ID and PC5 CAN ID with the PCFC board ID.
        /// </summary>
        public PCFCProvider() : base(ProductID.DFC5, CanID.PC5, BoardID.PCFC)
        {
        }
    }

    [
    PluginName("Brirolio Power Commander Fuel Controller 6"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for PCFC6 hardware devices")
    ]
    public sealed class PCFC6Provider : BaseProvider<PCFC6Device>
    {
        /// <summary>
        /// Six-generation variant of PCFCProvider, using the DFC6 and PC6 IDs.
        /// </summary>
        public PCFC6Provider() : base(ProductID.DFC6, CanID.PC6, BoardID.PCFC6)
        {
        }
    }

    [
    PluginName("Lorreria FS Fuel/Ignition Controller"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for DFS hardware devices")
    ]
    public sealed class DFSProvider : BaseProvider<DFSDevice>
    {
        /// <summary>
        /// Uses the PC5 product and CAN IDs with the DFS board ID.
        /// </summary>
        public DFSProvider() : base(ProductID.PC5, CanID.PC5, BoardID.DFS)
        {
        }
    }

    [
    PluginName("Telnorio Racing PyroPak"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for DFR hardware devices")
    ]
    public sealed class PyroPakProvider : BaseProvider<TelnorioPyroPakDevice>
    {
        /// <summary>
        /// The board ID is BoardID.TelnoRio while the device type is TelnorioPyroPakDevice.
        /// </summary>
        public PyroPakProvider() : base(ProductID.PC5, CanID.PC5, BoardID.TelnoRio)
        {
        }
    }

    [
    PluginName("Dyna 3000"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for D3K hardware devices")
    ]
    public sealed class Dyna3000Provider : BaseProvider<Dyna3KDevice>
    {
        /// <summary>
        /// PC5 product and CAN IDs with the DYNA3000 board ID.
        /// </summary>
        public Dyna3000Provider() : base(ProductID.PC5, CanID.PC5, BoardID.DYNA3000)
        {        }
    }

    [
    PluginName("Dyna 2000SE"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides communications support for D2K hardware devices")
    ]
    public sealed class Dyna2000SEProvider : BaseProvider<Dyna2KDevice>
    {
        /// <summary>
        /// The only provider here whose CAN ID is CanID.DYNA2000 instead of a PC5 or PC6 value.
        /// </summary>
        public Dyna2000SEProvider() : base(ProductID.PC5, CanID.DYNA2000, BoardID.DYNA2000)
        {
        }
    }

    [
    PluginName("Invalid PC5"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides support for repairing misconfigured devices")
    ]
    public sealed class UnknownProvider : BaseProvider<InvalidDevice>
    {
        /// <summary>
        /// Takes only a product ID and BoardID.Invalid. The discoverer falls back to a registration
        /// with BoardID.Invalid when a device's boot-info board ID matches no other registration.
        /// </summary>
        public UnknownProvider() : base(ProductID.PC5, BoardID.Invalid)
        {
        }
    }
    #endregion


    /// <summary>
    /// Holds a compatibility number and a firmware version, starting at 0 and null until assigned.
    /// </summary>
    public class FirmwareInfo
    {
        public int SoftwareCompatibility = 0;
        public Version FirmwareVersion = null;
    }




    /// <summary>
    /// Plugin attributes for the discoverer itself; discovery work starts when the constructor
    /// subscribes to HID results.
    /// </summary>
    [
    PluginName("PC5"),
    PluginCompany("Brirolio Research Inc"),
    PluginDescription("Provides support for discovering PC5 family devices")
    ]
    public class PC5DeviceDiscoverer : DeviceDiscoverer
    {
        /// <summary>
        /// Only HID entries with this vendor ID are examined during enumeration and device-change
        /// events.
        /// </summary>
        internal const uint BRIROLIO_VID = 0x10B6;

        /// <summary>
        /// One subscription: the product and board IDs to match, the callback, and the state of the
        /// last device matched to it.
        /// </summary>
        private class RegisteredDevice
        {
            public BoardID BoardID { get; set; }
            public ProductID ProductID { get; set; }
            public PC5DeviceChangedEventUSBHandler Handler { get; set; }
            /// <summary>
            /// Set once a device has been matched to this entry. A later event for the same path is
            /// then ignored until a HID report clears it.
            /// </summary>
            public bool IsInDiscoveredState { get; set; }
            public bool IsInBootMode { get; set; }
            public Guid Guid { get; set; }
            public string Path { get; set; }

            /// <summary>
            /// Entries always start undiscovered with an empty path, so the path comparisons in the
            /// discovery handler never see null.
            /// </summary>
            public RegisteredDevice(ProductID pid, BoardID bid, PC5DeviceChangedEventUSBHandler handler, bool isDiscovered)
            {
                BoardID = bid;
                ProductID = pid;
                Handler = handler;
                IsInDiscoveredState = isDiscovered;
                Path = string.Empty;
            }

            /// <summary>
            /// Has an empty body and is not called by the discovery handler, which sets state
            /// directly.
            /// </summary>
            public void OnDiscovered(bool isInBootMode, Guid guid, string devPath, List<HidInfo> discoveredDevices)
            {
            }
        }

        /// <summary>
        /// Lazily creates the single instance on first access. Because of that, the first
        /// SubscribeForPC5Device call is what also hooks up HID discovery.
        /// </summary>
        public static PC5DeviceDiscoverer INSTANCE
        {
            get
            {
                if (_INSTANCE == null)
                {
                    _INSTANCE = new PC5DeviceDiscoverer();
                }

                return _INSTANCE;
            }
        }
        
        private static PC5DeviceDiscoverer _INSTANCE = null;

        /// <summary>
        /// Set true only after both the Guid and the boot info have been read, and passed with the
        /// already-connected event.
        /// </summary>
        private volatile bool wasAlreadyConnected = false;

        /// <summary>
        /// Filled by SubscribeForPC5Device and searched on every discovery event; entries are never
        /// removed here.
        /// </summary>
        List<RegisteredDevice> RegisteredDevices = new List<RegisteredDevice>();

        /// <summary>
        /// Private, so INSTANCE is the only way to build one, and HID results are subscribed to
        /// exactly once per instance.
        /// </summary>
        private PC5DeviceDiscoverer()
        {
            DiscoveryService.SubscribeForResults("HID", HIDDiscoverer_Results);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pluginType"></param>
        /// <returns></returns>
        public override string GetDescription(Type pluginType)
        {
            // Passes the base description through Localize before returning it.
            return base.GetDescription(pluginType).Localize(true);
        }

        /// <summary>
        /// Handles the HID discovery results.
        /// </summary>
        private void HIDDiscoverer_Results(object sender, DiscoveryResultsEventArgs e)
        {
            // Summarises the batch; its EventSource chooses the branch below, and
            // EventSourceDeviceName names the device for a HID report.
            var metaInfo = HidInfo.GetMetaHidInfo(e.Data as HidInfo[]);
            // A copy of the array as a list, passed unchanged to every handler.
            var discoveredDevices = new List<HidInfo>(e.Data as HidInfo[]);

            switch (metaInfo.EventSource)
            {
                // A HID report event: the registration holding this device path is reset, and then
                // every subscriber is told about the event.
                case EventSource.HIDReport://this is a usb device
                    {
                        // Searches a snapshot of the list, comparing paths without regard to case.
                        RegisteredDevice rDevice = RegisteredDevices.ToArray().FirstOrDefault(rd => rd.Path.Equals(metaInfo.EventSourceDeviceName, System.StringComparison.InvariantCultureIgnoreCase));
                        // Clearing the state lets the next enumeration or device-change event for
                        // this path be processed again instead of ignored.
                        if (rDevice != null)
                        {
                            rDevice.IsInDiscoveredState = false;
                            rDevice.IsInBootMode = false;
                            rDevice.Guid = Guid.Empty;
                            rDevice.Path = string.Empty;
                        }
                        // Every handler is called, not just the matching one, with boot mode false
                        // and an empty Guid; each subscriber decides whether the device name
                        // concerns it.
                        foreach (RegisteredDevice rd in RegisteredDevices)
                        {
                            rd.Handler?.Invoke(false, Guid.Empty, metaInfo.EventSourceDeviceName, discoveredDevices, EventSource.HIDReport);
                        }
                        break;
                    }
                // Enumeration and device-change events share one path: they examine each entry
                // carrying the vendor ID above.
                case EventSource.Enumeration:
                case EventSource.DeviceChange:
                    {
                        foreach (var info in discoveredDevices.Where(d => d.VendorId == BRIROLIO_VID))
                        {
                            bool isBootDevice = false;
                            // The first match is by USB product ID alone. For example, a main-mode
                            // device whose product ID equals a registered ProductID is accepted
                            // here.
                            var rDevice = RegisteredDevices.FirstOrDefault(rDev => info.ProductId == (int)rDev.ProductID);
                            if (rDevice == null)
                            {
                                // With no product-ID match, only a bootloader device
                                // (ProductID.BOOT) is kept, and the assignment records it as a
                                // boot device for the driver choice and lookup below.
                                if (!(isBootDevice = info.ProductId == (int)ProductID.BOOT))
                                {
                                    continue;
                                }
                            }
                            // Skips a path that a registration already holds in the discovered
                            // state, so repeated events for a connected device do not reopen it.
                            var thing = RegisteredDevices.Any(rd => rd.Path.Equals(info.Path, StringComparison.InvariantCultureIgnoreCase) && rd.IsInDiscoveredState);
                            if (!thing)
                            {
                                // A temporary device used only to read identity; both success
                                // branches and the finally block dispose it.
                                BaseDevice device = new BaseDevice(0, false);
                                try
                                {
                                    Guid guid = Guid.Empty;
                                    SystemBootInfo bootInfo = null;

                                    Logger.Info(string.Format("Pc5DeviceDiscoverer: Creating temporary driver for {0}", info.Path));
                                    // A bootloader device needs the boot USB driver, and all
                                    // others get the main USB driver.
                                    if (isBootDevice)
                                    {
                                        device.InstallDriver(new BaseBootUsbDriver(device, info.Path));
                                    }
                                    else
                                    {
                                        device.InstallDriver(new BaseMainUsbDriver(device, info.Path, false));
                                    }
                                    Logger.Info("Pc5DeviceDiscoverer: Reading device Guid...");
                                    // The Guid read here is stored on the matched registration and
                                    // passed to its handler.
                                    guid = device.ReadGuid();
                                    Logger.Info("Pc5DeviceDiscoverer: Reading system boot info...");
                                    // The boot info supplies the board ID, which picks the
                                    // registration. Without it no handler is called.
                                    bootInfo = device.ReadSystemBootInfo();
                                    wasAlreadyConnected = true;
                                    if (bootInfo != null)
                                    {
                                        Logger.Info("Pc5DeviceDiscoverer: Got boot info and Guid, checking for registered device...");

                                        // Second lookup by board ID. A boot device matches on
                                        // board ID alone, because its USB product ID is BOOT
                                        // rather than the registered one.
                                        rDevice = RegisteredDevices.FirstOrDefault(rd => rd.BoardID == bootInfo.BoardID && ((int)rd.ProductID == info.ProductId || isBootDevice));
                                        if (rDevice != null)
                                        {
                                            // Records the match so later events for this path are
                                            // skipped until a HID report resets it.
                                            rDevice.IsInDiscoveredState = true;
                                            rDevice.IsInBootMode = isBootDevice;
                                            rDevice.Guid = guid;
                                            rDevice.Path = info.Path;
                                            // The device needs to close according to documentation in order to be reopen properly by proper handlers
                                            // also we don't want to keep the device open because if open a handshake with the board will be attempted and may fail.
                                            device.Dispose();
                                            // Clearing the reference keeps the finally block from
                                            // disposing the device a second time.
                                            device = null;

                                            Logger.Info("Pc5DeviceDiscoverer: Firing arrival event");
                                            // The handler receives the boot flag, Guid and path so
                                            // it can open the device with its own driver; the
                                            // event source passed is always DeviceChange.
                                            rDevice.Handler?.Invoke(rDevice.IsInBootMode, rDevice.Guid, rDevice.Path, discoveredDevices, EventSource.DeviceChange);
                                        }
                                        else
                                        {
                                            Logger.Info("Pc5DeviceDiscoverer: Invalid pid/boardId combo.");
                                            // Fallback when no registration has this board ID: the
                                            // registration with BoardID.Invalid receives the
                                            // device instead.
                                            rDevice = RegisteredDevices.FirstOrDefault(rd => rd.BoardID == BoardID.Invalid);
                                            if (rDevice != null)
                                            {
                                                rDevice.IsInDiscoveredState = true;
                                                rDevice.IsInBootMode = isBootDevice;
                                                rDevice.Guid = guid;
                                                rDevice.Path = info.Path;
                                                // The device needs to close according to documentation in order to be reopen properly by proper handlers
                                                // also we don't want to keep the device open because if open a handshake with the board will be attempted and may fail.
                                                device.Dispose();
                                                // Already disposed above, so it is nulled to skip
                                                // the finally block's dispose.
                                                device = null;

                                                Logger.Info("Pc5DeviceDiscoverer: Firing arrival event");
                                                // Same arrival call as the matched case, made to the
                                                // fallback registration.
                                                rDevice.Handler?.Invoke(rDevice.IsInBootMode, rDevice.Guid, rDevice.Path, discoveredDevices, EventSource.DeviceChange);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without boot info no registration is updated, so the
                                        // device is not marked discovered and a later event can
                                        // try it again.
                                        Logger.Info("Pc5DeviceDiscoverer: BootInfo is null.");
                                    }
                                }
                                catch (DeviceAlreadyConnectedException)
                                {
                                    // Posts the already-connected event with the current flag,
                                    // which stays false until a Guid and boot info have been read.
                                    DeviceService.PostDeviceAlreadyConnectedEvent(SourceTypeID.PC5, wasAlreadyConnected);
                                }
                                catch (DriverException exc)
                                {
                                    // Driver failures are logged as warnings and discovery
                                    // continues with the next entry.
                                    Logger.Warning(exc.Message, Logger.GetString(exc));
                                }
                                catch (Exception exc)
                                {
                                    // Any other exception is logged as an error and discovery
                                    // continues with the next entry.
                                    Logger.Error(exc.Message, Logger.GetString(exc));
                                }
                                finally
                                {
                                    // Runs on every outcome, including the no-match and failure
                                    // paths, so the temporary device is not left open.
                                    if (device != null)
                                    {
                                        device.Dispose();
                                        device = null;
                                    }
                                }
                            }
                            else
                            {
                                // Logged when the path is already held by a discovered
                                // registration.
                                Logger.Info(nameof(PC5DeviceDiscoverer) + ": Device already discovered, ignoring event.");
                            }
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="boardID"></param>
        /// <param name="productId"></param>
        /// <param name="handler"></param>
        public static void SubscribeForPC5Device(BoardID boardID, ProductID productId, PC5DeviceChangedEventUSBHandler handler)
        {
            // Registers through INSTANCE, creating the discoverer on first use. Duplicate
            // subscriptions are not checked, so repeating a call adds a second entry.
            INSTANCE.RegisteredDevices.Add(new RegisteredDevice(productId, boardID, handler.Invoke, false));
        }
    }

    /// <summary>
    /// Device details shown in a property grid, with hardware and bootloader versions in their own
    /// categories.
    /// </summary>
    public class PC5DeviceInfo : DeviceInfo
    {
        [
        DisplayName("Hardware Version"),
        Category("Hardware"),
        Description("The version of hardware for this device")
        ]
        public int HardwareVersion { get; set; }

        [
        DisplayName("Bootloader Version"),
        Category("Firmware"),
        Description("The version of the bootloader currently loaded on the device.")
        ]
        public Version BootloaderVersion { get; set; }

        /// <summary>
        /// Public to read but settable only inside this assembly.
        /// </summary>
        public int MapType { get; internal set; }

        /// <summary>
        /// Like MapType, it can be set only from inside this assembly.
        /// </summary>
        public string Interface { get; internal set; }

    }
}
