namespace DORLATIX.Channels
{
    /// <summary>
    /// Which channels a channel list or menu offers: the live (available) ones, those read from
    /// log files, the supported ones (definitions), or the available ones by their logging.
    /// </summary>
    public enum ChannelMode
    {
        Live,
        Analog,
        ViewableGraph,
        Analysis,
        PlayBack,
        Supported,
        SelectGroup,
        AllSupportedChannels,
        AvailibleRegardlessOfLogStatus,
        Logged,
        AvailibleNonLogged,
        AllDevices,
        SelectedDevices,
        SingleSelectDefaultView,
        Read,
        /// <summary>The statistics grid's names: its live channels, and the channels of opened runs.</summary>
        LiveView = Live,
        FileComplete = Analysis
    }
}
