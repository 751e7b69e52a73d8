namespace DORLATIX.Channels
{
    /// <summary>
    /// Channel numbers of the predefined channels (SourceTypeID.Predefined).
    /// </summary>
    public enum PredefineChannelID : uint
    {
        /// <summary>Engine speed over wheel speed; constant within a gear.</summary>
        gearRatio = 1,
    }
}
