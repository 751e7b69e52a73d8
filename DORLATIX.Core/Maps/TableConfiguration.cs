namespace DORLATIX.Maps
{
    /// <summary>
    /// A table's layout as another window posts it: the break points of its axes and the channels
    /// they are in.
    /// </summary>
    public class TableConfiguration
    {
        public TableAxis X_Axis { get; set; }

        public TableAxis Y_Axis { get; set; }
    }
}
