/*
 * Carries the layout given to TableConfigurationManager.PostTableConfig to each TableConfigPosted
 * handler, unchanged.
 */
using System;

namespace DORLATIX.Maps
{
    /// <summary>Carries a posted table layout.</summary>
    public class TableConfigurationChangedEventArgs : EventArgs
    {
        public TableConfigurationChangedEventArgs(TableConfiguration config)
        {
            Config = config;
        }

        public TableConfiguration Config { get; }
    }
}
