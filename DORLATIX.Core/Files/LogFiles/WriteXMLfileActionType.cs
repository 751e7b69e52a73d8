namespace DORLATIX.Files.LogFiles
{
    /// <summary>
    /// Why channel data is captured into a log file.
    /// </summary>
    public enum WriteXMLfileActionType
    {
        /// <summary>Logging has stopped: the whole run is captured.</summary>
        FINISH_LOG
    }
}
