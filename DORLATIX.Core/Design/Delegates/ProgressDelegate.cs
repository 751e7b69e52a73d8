namespace DORLATIX.Design.Delegates
{
    /// <summary>
    /// Reports the progress of a long operation: percent done and what is being done.
    /// </summary>
    public delegate void ProgressDelegate(int progress, string message);
}
