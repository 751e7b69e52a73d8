using System;

namespace DORLATIX.Maps
{
    /// <summary>
    /// Passes a table layout posted by one window (e.g. the table being tuned) to the windows that
    /// follow it, such as the statistics grid.
    /// </summary>
    public static class TableConfigurationManager
    {
        public static event EventHandler<TableConfigurationChangedEventArgs> TableConfigPosted;

        /// <summary>Raises TableConfigPosted with this layout.</summary>
        public static void PostTableConfig(object sender, TableConfiguration config)
        {
            TableConfigPosted?.Invoke(sender, new TableConfigurationChangedEventArgs(config));
        }
    }
}
