/*
 * Event data that wraps the EditModeActionData of a finished trim or shift; GraphManager fills in
 * the action's FileIndex before raising it.
 */
using System;
using DORLATIX.Controls.Graph;

namespace DORLATIX.Controls.Managers.Graph
{
    public class GraphDataChangedFromEditEventArgs : EventArgs
    {
        public EditModeActionData ChangedActionData { get; set; }

        public GraphDataChangedFromEditEventArgs(EditModeActionData newValue)
        {
            this.ChangedActionData = newValue;
        }
    }
}
