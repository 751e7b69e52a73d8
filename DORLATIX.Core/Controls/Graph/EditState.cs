namespace DORLATIX.Controls.Graph
{
    /// <summary>The edit markers placed on the graph, in X axis units.</summary>
    public class EditState
    {
        public eEditState State { get; set; }

        public double FirstMarkerTime { get; set; }

        public double SecondMarkerTime { get; set; }
    }
}
