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
        /// <summary>The Power Vision 3 handheld (device type PV3).</summary>
        PV = 105,
        /// <summary>The Power Vision CX / 12 (device type PowerVisionCX8).</summary>
        PowerVision12 = 102,
    }
}
