/*
 * Carries an edited grid axis, its channel mode, a list of values and a standard deviation to
 * edit-axis event handlers. Every property is get-only and set once in the constructor.
 */
using DORLATIX.Channels;
using DORLATIX.Utils;
using System;
using System.Collections.Generic;

namespace DORLATIX.Controls.Managers.Grids
{
    public partial class EditGridAxisEventArgs : EventArgs
    {
        public GridAxis Axis
        {
            get;
        }
        public ChannelMode Mode
        {
            get;
        }
        public double StandardDeviation
        {
            get;
        }
        public List<double> Values
        {
            get;
        }
        public EditGridAxisEventArgs( GridAxis axis, ChannelMode mode, List<double> values, double standardDeviation )
        {
            Ensure.NotNull( values, @"values" );
            Axis = axis;
            Mode = mode;
            // Stores the caller's list itself, not a copy, so later changes to it show through
            // Values.
            Values = values;
            StandardDeviation = standardDeviation;
        }
    }
}
