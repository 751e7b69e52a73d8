namespace DORLATIX.Security.Licensing
{
    /// <summary>
    /// A feature that needs a licence, e.g. "Application Use".
    /// </summary>
    public class LicensedFeature
    {
        public string Name { get; set; }
    }
}
