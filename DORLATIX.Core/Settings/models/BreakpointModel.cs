namespace DORLATIX.Settings.models
{
    /// <summary>
    /// A stored gauge breakpoint: its value and its colour as an ARGB integer; a row of Breakpoints.
    /// </summary>
    public class BreakpointModel
    {
        public int Id { get; set; }

        public virtual DimensionedQuantityModel Value { get; set; }

        public int Color { get; set; }
    }
}
