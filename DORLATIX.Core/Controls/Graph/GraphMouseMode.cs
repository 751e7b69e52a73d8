namespace DORLATIX.Controls.Graph
{
    /// <summary>What a left press on the plot does in normal mode: place the cursor, or start a zoom box.</summary>
    public enum GraphMouseMode
    {
        Cursor = 0,
        Zoom = 1,
    }
}
