namespace DORLATIX.Reflash.definition.configuration
{
    /// <summary>A configuration adapter for a unit's gear calibration (how the gear is sensed).</summary>
    public abstract class GearConfigurationAdapter : ConfigurationAdapter
    {
    }
}
