namespace DORLATIX.Channels
{
    /// <summary>
    /// Marks a settings page that configures the gear position input.
    /// </summary>
    public interface IGearConfig
    {
    }
}
