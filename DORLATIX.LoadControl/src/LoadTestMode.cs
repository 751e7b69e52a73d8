namespace DORLATIX.LoadControl
{
    /// <summary>
    /// The kind of load test a simulation runs.
    /// </summary>
    public enum LoadTestMode
    {
        RoadLoadSimulation,
        Step,
        Custom,
        WarmUp,
    }
}
