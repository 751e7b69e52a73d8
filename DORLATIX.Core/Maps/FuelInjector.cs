namespace DORLATIX.Maps
{
    /// <summary>The injectors a fuel table drives.</summary>
    public enum FuelInjector
    {
        Primary,
        Secondary,
    }
}
