namespace DORLATIX.Controls.Graph
{
    /// <summary>The way a marker moves along the X axis.</summary>
    public enum eCursorShiftDirection
    {
        Left = 0,
        Right = 1,
    }
}
