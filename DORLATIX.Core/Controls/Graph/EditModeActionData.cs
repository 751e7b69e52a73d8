namespace DORLATIX.Controls.Graph
{
    /// <summary>
    /// The edit the user has set up on the graph, for the graph's owner to carry out: a trim at
    /// ReferenceTime of the EditRegion side, or a shift by ShiftAmount (both in X axis units).
    /// FileIndex is the run it was applied to, filled in by whoever applies it.
    /// </summary>
    public class EditModeActionData
    {
        public eEditMode EditMode { get; set; }

        /// <summary>True once the markers the mode needs are placed.</summary>
        public bool EditAreaDefined { get; set; }

        public double ReferenceTime { get; set; }

        public eEditRegion EditRegion { get; set; }

        public double ShiftAmount { get; set; }

        public byte FileIndex { get; set; }
    }
}
