namespace DORLATIX.Controls.Graph
{
    /// <summary>The graph's mouse mode as a graph template stores it (a whole number); Cursor is the default.</summary>
    public enum GraphMouseMode
    {
        Cursor = 0,
    }
}
