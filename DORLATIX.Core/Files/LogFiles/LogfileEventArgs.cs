/*
 * Hands BeforeSave handlers the log being saved, so they can fill in its details.
 */
using System;

namespace DORLATIX.Files.LogFiles
{
    public class LogfileEventArgs : EventArgs
    {
        public LogfileEventArgs(BaseLogfile logfile)
        {
            Logfile = logfile;
        }

        public BaseLogfile Logfile { get; }
    }
}
