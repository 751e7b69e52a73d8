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
    }
}
