namespace DORLATIX.Controls.Managers.Graph
{
    /// <summary>
    /// Distinguishes graphs showing a completed file from those showing live data.
    /// </summary>
    public enum GraphChannelMode
    {
        ModeFileComplete,
        ModeLive,
        // The graph pieces name the finished-file mode ModeReplay, ModeHistory and PostRun.
        ModeReplay = ModeFileComplete, ModeHistory = ModeFileComplete, PostRun = ModeFileComplete,
    }
}
