namespace DORLATIX.Controls.Graph
{
    /// <summary>
    /// The visible range of one stacked graph: X (shared by all graphs), the left Y and the right Y.
    /// </summary>
    public class AxisBounds
    {
        public double MinX { get; set; }
        public double MaxX { get; set; } = 100;
        public double MinY { get; set; }
        public double MaxY { get; set; } = 100;
        public double MinRY { get; set; }
        public double MaxRY { get; set; } = 100;

        public AxisBounds Clone()
        {
            return (AxisBounds)MemberwiseClone();
        }
    }

    /// <summary>Raised with a graph's new bounds and its index.</summary>
    public delegate void MinMaxChangedHandler(AxisBounds bounds, int axis);
}
