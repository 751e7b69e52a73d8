using System;

namespace DORLATIX.Controls.DevX.Grids
{
    /// <summary>
    /// Provides information about changed axis values.
    /// </summary>
    public class AxisValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Cells which were changed
        /// </summary>
        public DORLATIX.Controls.Grids.Cells.Cell[] NewValues
        {
            get; set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisValueChangedEventArgs" /> class.
        /// </summary>
        /// <param name="newValues">The cells which were changed.</param>
        public AxisValueChangedEventArgs(DORLATIX.Controls.Grids.Cells.Cell[] newValues)
        {
            // Stores the caller's array reference without copying, so later edits to that array
            // show through NewValues. Null is stored as given.
            NewValues = newValues; 
        }
    }
}
