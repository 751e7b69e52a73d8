namespace DORLATIX.Controls.Graph
{
    /// <summary>Which side of the trim marker is removed.</summary>
    public enum eEditRegion
    {
        Before = 0,
        After = 1,
    }
}
