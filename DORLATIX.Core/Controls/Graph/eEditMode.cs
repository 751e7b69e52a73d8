namespace DORLATIX.Controls.Graph
{
    /// <summary>
    /// What a press on the graph does: nothing special (the cursor), set the trim marker, or set
    /// the shift markers. ContextData and TrimOffsets are the trim and shift modes under the names
    /// the graph's key handling uses.
    /// </summary>
    public enum eEditMode
    {
        None = 0,
        Normal = None,
        /// <summary>One marker; the data before or after it is removed.</summary>
        Trim = 1,
        ContextData = Trim,
        /// <summary>Two markers; the run is moved in time by the distance between them.</summary>
        Shift = 2,
        TrimOffsets = Shift,
    }
}
