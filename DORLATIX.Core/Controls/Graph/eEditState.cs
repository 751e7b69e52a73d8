namespace DORLATIX.Controls.Graph
{
    /// <summary>How far the user has placed the edit markers.</summary>
    public enum eEditState
    {
        NoMarkerSet = 0,
        FirstMarkerIsSet = 1,
        SecondMarkerIsSet = 2,
    }
}
