namespace DORLATIX.Channels
{
    /// <summary>
    /// Where a channel's samples come from. A device's own channels use its device type number,
    /// so a device type cast to this enum names the source of its channels.
    /// </summary>
    public enum SourceTypeID
    {
        /// <summary>The dyno CPU unit (device type OFD2).</summary>
        Dyno = 64,
        /// <summary>The dyno CPU unit as the connected device.</summary>
        Device = Dyno,
        /// <summary>The dyno CPU unit, as gauges name the source of its channels.</summary>
        CPU = Dyno,
        /// <summary>The dyno CPU unit, by the name of its device library.</summary>
        DynoRT = Dyno,
        /// <summary>Sources that are not devices of this suite (other makers' units, inputs, simulators).</summary>
        ARTA = 0x900, SignalDecoder = 0x901, Diagzone = 0x902, Simulated = 0x903, CTS = 0x904, WPControlXStack = 0x905,
        AudioIn = 0x906, WPControlX = 0x907, DynoEbsProbeInterface = 0x908, DynoRTSimulated = 0x909,
        /// <summary>The dyno's hand pendant.</summary>
        Pendant = 66,
        /// <summary>PC5-family units (their device type numbers).</summary>
        PC5 = 1,
        SFM = 2,
        IM5 = 3,
        /// <summary>The MELDEVO Marine unit.</summary>
        CMDM = 7,
        /// <summary>The Freedom FPE unit.</summary>
        Freedom = 0x320,
        /// <summary>PC5 units made for particular vehicles, with no device class in this suite.</summary>
        Voyager = 0x330,
        MT = 0x331,
        SnowMobile = 0x332,
        /// <summary>A unit on USB whose kind is not yet known.</summary>
        USB = 0xFFF0,
        /// <summary>Channels a unit on USB reports by name; their numbers may differ from one connection to the next.</summary>
        USBChannel = 0xFFF1,
        /// <summary>The Power Vision 3 handheld (device type PV3).</summary>
        PV = 105,
        /// <summary>The Power Vision CX / 12 (device type PowerVisionCX8).</summary>
        PowerVision12 = 102,
        /// <summary>Channels the suite computes itself (power, torque, speed ...) and predefined ones (gear ratio ...).</summary>
        Computed = 0x3000, Predefined = 0x3001,
        /// <summary>Channels the user wrote as calculations.</summary>
        UserCalculation = 0x3100,
        /// <summary>No source given.</summary>
        Undefined = 0,
        /// <summary>No source (e.g. no load control channel chosen yet).</summary>
        None = Undefined,
        /// <summary>Channels read from a vehicle's CAN bus; their source index follows the bus they appear on.</summary>
        CAN = 0x90A,
        /// <summary>Channels served by the dyno's data server (its analogue inputs and outputs).</summary>
        SvrData = 0x90B,
        /// <summary>PC5-family units by their device type numbers, as C3 networks name them.</summary>
        IGN = 3, PC6 = 809, PC5EX = 804, DFS = 805, PyroPak = 806, DYNAFUS = 803, DYNA3000 = 9, DYNA2000 = 8,
        CMDM_PC5 = 7, CMDM_SFM = 807, CMDM_IGN = 808,
        DFC5 = 12, DFC6 = 810, TBR = 14, DFI = 13, TAB = 15, RPMDevice = 16,
        LegacyFPE = 800, LegacyFM = 801, LegacyPCFC = 802, SpekFM = 811, SpekPCFC = 812,
        /// <summary>Dyno-side units that take a network's secondary channels; no unit of this suite has these types.</summary>
        DP4K_DEVICE_TYPE = 17, DP2K_DEVICE_TYPE = 18,
        /// <summary>The units a C3 network is built around (primary) or joins (SFM, ignition).</summary>
        C3Network = 1, C3Network6 = 809, C3Network5x = 804, C3DFBDynaFusion = 803, C3DFS = 805, C3PyroPak = 806,
        C3Dyna3000 = 9, C3Dyna2000SE = 8, C3CMDM = 7, C3SFM = 2, C3SFM6 = 807, C3IM5 = 3, C3DFI6 = 808,
        C3DFC = 12, C3DFC6 = 810, C3TBR = 14, C3DFI = 13, C3TAB = 15, C3RPM = 16, C3FPE = 800, C3FM = 801,
        C3FM6 = 811, C3PCFC = 802, C3PCFC6 = 812,
        /// <summary>The combined C3 devices of the fuel-controller family (their device type numbers).</summary>
        C3DeviceDFC5 = 998, C3DeviceDFC6 = 981, C3DeviceTBR = 997, C3DeviceDFI = 996, C3DeviceTAB = 995, C3DeviceRPM = 994,
        C3DeviceFPE = 993, C3DeviceFM = 992, C3DevicePCFC = 991, C3DeviceFM6 = 982, C3DevicePCFC6 = 983,
        /// <summary>C4 sources (units seen through a USB or CAN adapter); not C3 networks.</summary>
        C3FM_5x_USB_Device = 0xC00, C3FM_DCAN_USB_Device, C3DFC_5x_USB_Device, C3DFC_DCAN_USB_Bus, C3DFC_PCAN_USB_Bus,
        C3PCFC_5x_USB_Device, C3PCFC_DCAN_USB_Device, C3DFFusion_DCAN_USB_Device, C3PC5_5x_USB_Device,
        C3DFBDynaFusion_DCAN_USB_Device, C3DFS_DCAN_USB_Device, C3PyroPak_DCAN_USB_Device, C3CMDM_DCAN_USB_Device,
        C3PC5_DCAN_USB_Device, C3TBR_DCAN_USB_Device, C3DFI_DCAN_USB_Device, C3TAB_5x_USB_Device, C3TAB_DCAN_USB_Device,
        C3RPM_DCAN_USB_Device, C3FPE_DCAN_USB_Device, C3FM6_DCAN_USB_Device, C3PCFC6_DCAN_USB_Device,
        C3PC6_DCAN_USB_Device, C3DFC6_DCAN_USB_Device, C3Dyna2000SE_5x_USB_Device, C3Dyna3000_DCAN_USB_Device,
    }
}
