/*
 * Defines seven sealed PC5-family device types that differ only in their attribute values and in
 * which bundled picture they show. The configuration provider, data-file preprocessor and
 * validator attributes are the same on every class, so only the display name, short name,
 * description and type ID tell them apart. Each constructor loads its picture into DisplayImage.
 * GetInfo builds the base info and then, under ImageLock, attaches a fresh copy of that picture,
 * reloading it from resources first if DisplayImage has become null.
 */
using System.Drawing;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Configs.DataFiles;
using DORLATIX.Devices.PC5.Maps;
using DORLATIX.Devices.PC5.Properties;
using DORLATIX.Diagnostics;
using DORLATIX.Reflash;
using DORLATIX.Utils;

// ReSharper disable 1591

namespace DORLATIX.Devices.PC5.Devices
{
    /// <summary>
    /// Of these attributes, only the display name, short name, description and type ID (here 0x320)
    /// differ from the six sibling classes; the provider, preprocessor and validator entries are
    /// identical across all seven.
    /// </summary>
    [ConfigurationProvider("PC5 Configuration Provider")]
    [DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
    [DeviceDataFileValidator(typeof(PC5DataFileValidator))]
    [DeviceDisplayName("Freedom FPE", "FPE")]
    [DeviceDescription("The primary FPE module")]
    [DeviceTypeID(0x320)]
    public sealed class FPEDevice : BaseDevice
    {
        /// <summary>
        /// The index and channels flag pass straight to BaseDevice; loading the picture is the only
        /// work added here.
        /// </summary>
        public FPEDevice(byte index, bool channels)
            : base(index, channels)
        {
            // Loading here means the picture exists before the first GetInfo call, while GetInfo
            // still copes if DisplayImage is later set to null.
            DisplayImage = new Bitmap(Resources.fpe);
        }

        /// <summary>
        /// Starts from the base info and adds a picture; the cast to DeviceInfo assumes
        /// base.GetInfo returns that type.
        /// </summary>
        public override IDeviceInfo GetInfo()           
        {
            var id = base.GetInfo();
            // Holding ImageLock keeps the null check, the reload and the copy together, so no
            // other code taking the same lock can swap or clear DisplayImage between them.
            lock (ImageLock)
            {
                // A null DisplayImage is repaired here by reloading the resource rather than being
                // passed on as a missing picture.
                if (DisplayImage == null)
                {
                    DisplayImage = new Bitmap(Resources.fpe);
                }
                (id as DeviceInfo).Image = new Bitmap(DisplayImage);
            }
            // The info carries its own Bitmap copy, so a caller that disposes it leaves
            // DisplayImage intact for later calls.
            return (id);
        }

    }

    /// <summary>
    /// Differs from FPEDevice only in its name, description, type ID 0x0010 and the rpm picture.
    /// </summary>
    [ConfigurationProvider("PC5 Configuration Provider")]
    [DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
    [DeviceDataFileValidator(typeof(PC5DataFileValidator))]
    [DeviceDisplayName("Quarero Racing RPM", "RPM")]
    [DeviceDescription("The primary RPM module")]
    [DeviceTypeID(0x0010)]
    public sealed class RPMDevice : BaseDevice
    {
        public RPMDevice(byte index, bool channels)
            : base(index, channels)
        {
            DisplayImage = new Bitmap(Resources.rpm);
        }

        public override IDeviceInfo GetInfo()    
        {
            var id = base.GetInfo();
            lock (ImageLock)
            {
                if (DisplayImage == null)
                {
                    // This resource must match the one in the constructor, or a reloaded picture
                    // would differ from the first one.
                    DisplayImage = new Bitmap(Resources.rpm);
                }
                (id as DeviceInfo).Image = new Bitmap(DisplayImage);
            }
            return(id);
        }

    }

    /// <summary>
    /// TAB variant: type ID 0x000F and the tab picture; everything else matches its siblings.
    /// </summary>
    [ConfigurationProvider("PC5 Configuration Provider")]
    [DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
    [DeviceDataFileValidator(typeof(PC5DataFileValidator))]
    [DeviceDisplayName("TAB Performance", "TAB")]
    [DeviceDescription("The primary TAB module")]
    [DeviceTypeID(0x000F)]
    public sealed class TABDevice : BaseDevice
    {
        public TABDevice(byte index, bool channels)
            : base(index, channels)
        {
            DisplayImage = new Bitmap(Resources.tab);
        }

        public override IDeviceInfo GetInfo()
        {
            var id = base.GetInfo();
            lock (ImageLock)
            {
                if (DisplayImage == null)
                {
                    DisplayImage = new Bitmap(Resources.tab);
                }
                (id as DeviceInfo).Image = new Bitmap(DisplayImage);
            }
            return (id);
        }
    }

    /// <summary>
    /// PyroPak variant: short name DFR, type ID 0x326 and the pyro picture.
    /// </summary>
    [ConfigurationProvider("PC5 Configuration Provider")]
    [DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
    [DeviceDataFileValidator(typeof(PC5DataFileValidator))]
    [DeviceDisplayName("Telnorio Racing PyroPak", "DFR")]
    [DeviceDescription("The primary DFR module")]
    [DeviceTypeID(0x326)]
    public sealed class TelnorioPyroPakDevice : BaseDevice
    {
        public TelnorioPyroPakDevice(byte index, bool channels)
            : base(index, channels)
        {
            DisplayImage = new Bitmap(Resources.pyro);
        }

        public override IDeviceInfo GetInfo()    
        {
            var id = base.GetInfo();
            lock (ImageLock)
            {
                if (DisplayImage == null)
                {
                    DisplayImage = new Bitmap(Resources.pyro);
                }
                (id as DeviceInfo).Image = new Bitmap(DisplayImage);
            }
            return(id);
        }

    }

    /// <summary>
    /// The three MELDEVO Marine variants share the cmdm picture and are told apart only by name
    /// and type ID.
    /// </summary>
    [ConfigurationProvider("PC5 Configuration Provider")]
    [DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
    [DeviceDataFileValidator(typeof(PC5DataFileValidator))]
    [DeviceDisplayName("MELDEVO Marine", "CMDM-P")]
    [DeviceDescription("The primary MELDEVO Marine module")]
    [DeviceTypeID(0x0007)]
    public sealed class MELDEVOMarineDevice : BaseDevice
    {
        /// <summary>
        /// All three MELDEVO classes load cmdm both in their constructors and in their GetInfo
        /// reloads.
        /// </summary>
        public MELDEVOMarineDevice(byte index, bool channels)
            : base(index, channels)
        {
            DisplayImage = new Bitmap(Resources.cmdm);
        }

        public override IDeviceInfo GetInfo()            
        {
            var id = base.GetInfo();
            lock (ImageLock)
            {
                if (DisplayImage == null)
                {
                    DisplayImage = new Bitmap(Resources.cmdm);
                }
                (id as DeviceInfo).Image = new Bitmap(DisplayImage);
            }
            return (id);
        }

    }

    /// <summary>
    /// The secondary MELDEVO Marine module, with type ID 0x327.
    /// </summary>
    [ConfigurationProvider("PC5 Configuration Provider")]
    [DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
    [DeviceDataFileValidator(typeof(PC5DataFileValidator))]
    [DeviceDisplayName("MELDEVO Marine SFM", "CMDM-S")]
    [DeviceDescription("The secondary MELDEVO Marine module")]
    [DeviceTypeID(0x327)]
    public sealed class MELDEVOMarineSFMDevice : BaseDevice
    {
        public MELDEVOMarineSFMDevice(byte index, bool channels)
            : base(index, channels)
        {
            DisplayImage = new Bitmap(Resources.cmdm);
        }

        public override IDeviceInfo GetInfo()   
        {
            var id = base.GetInfo();
            lock (ImageLock)
            {
                if (DisplayImage == null)
                {
                    DisplayImage = new Bitmap(Resources.cmdm);
                }
                (id as DeviceInfo).Image = new Bitmap(DisplayImage);
            }
            return (id);
        }

    }

    /// <summary>
    /// The MELDEVO ignition module, with type ID 0x0328.
    /// </summary>
    [ConfigurationProvider("PC5 Configuration Provider")]
    [DeviceDataFilePreProcessor(typeof(PC5DataFilePreprocessor))]
    [DeviceDataFileValidator(typeof(PC5DataFileValidator))]
    [DeviceDisplayName("MELDEVO Marine Ignition Module", "CMDM-IM")]
    [DeviceDescription("The MELDEVO Marine ignition module")]
    [DeviceTypeID(0x0328)]
    public sealed class MELDEVOMarineIGNDevice : BaseDevice
    {
        public MELDEVOMarineIGNDevice(byte index, bool channels)
            : base(index, channels)
        {
            DisplayImage = new Bitmap(Resources.cmdm);
        }

        public override IDeviceInfo GetInfo()   
        {
            var id = base.GetInfo();
            lock (ImageLock)
            {
                if (DisplayImage == null)
                {
                    DisplayImage = new Bitmap(Resources.cmdm);
                }
                (id as DeviceInfo).Image = new Bitmap(DisplayImage);
            }
            
            return (id);
        }

    }
}
