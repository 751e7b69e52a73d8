namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// Whether a stored table has a Y axis.
    /// </summary>
    public enum TableDimension : byte
    {
        X_AXIS_ONLY = 1,
        X_AXIS_AND_Y_AXIS = 2,
    }
}
