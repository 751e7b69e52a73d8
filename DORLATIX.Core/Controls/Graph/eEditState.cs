namespace DORLATIX.Controls.Graph
{
    /// <summary>How far the user has placed the edit markers.</summary>
    public enum eEditState
    {
        NoMarkerSet = 0,
        /// <summary>The (first) marker is placed; in shift mode the second marker then moves from it.</summary>
        FirstMarkerIsSet = 1,
    }
}
