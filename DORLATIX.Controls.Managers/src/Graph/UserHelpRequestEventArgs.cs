/*
 * Event data naming the kind of help requested, passed to DisplayHelpWindow subscribers by
 * GraphManager.HelpRequest.
 */
using System;

namespace DORLATIX.Controls.Managers.Graph
{
    public class UserHelpRequestEventArgs : EventArgs
    {
        public eHelpType HelpType { get; set; }

        public UserHelpRequestEventArgs(eHelpType helpType)
        {
            HelpType = helpType;
        }
    }
}
