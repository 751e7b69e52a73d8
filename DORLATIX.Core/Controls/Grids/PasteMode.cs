namespace DORLATIX.Controls.Grids
{
    /// <summary>How a pasted value meets the cell's value: replaces it, or is added, subtracted, multiplied or divided in.</summary>
    public enum PasteMode
    {
        Normal,
        Add,
        Subtract,
        Multiply,
        Divide,
    }
}
