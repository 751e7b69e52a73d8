/*
 * Event data that hands a grid axis to handlers; the constructor stores it, and its public setter
 * allows replacement.
 */
using System;

namespace DORLATIX.Controls.Managers.Grids
{
    public partial class EditGridAxisEventArgs : EventArgs
    {
        public GridAxis SelectedAxis { get; set; }
        public EditGridAxisEventArgs(GridAxis axis)
        {
            this.SelectedAxis = axis;
        }
    }
}
