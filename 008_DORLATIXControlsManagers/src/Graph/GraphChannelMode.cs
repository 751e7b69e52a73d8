namespace DORLATIX.Controls.Managers.Graph
{
    /// <summary>
    /// Distinguishes graphs showing a completed file from those showing live data.
    /// </summary>
    public enum GraphChannelMode
    {
        ModeFileComplete,
        ModeLive,
    }
}
