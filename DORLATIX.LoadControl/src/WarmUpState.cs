namespace DORLATIX.LoadControl
{
    /// <summary>
    /// The phase of a warm-up cycle.
    /// </summary>
    public enum WarmUpState
    {
        accelerating,
        decelerating,
    }
}
