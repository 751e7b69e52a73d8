namespace DORLATIX.Diagnostics
{
    /// <summary>
    /// Debug switches that can be toggled at run time (e.g. by a command-line argument).
    /// </summary>
    public static class DebugUtil
    {
        public static volatile bool PVCX_PIPE_DEBUG;
    }
}
