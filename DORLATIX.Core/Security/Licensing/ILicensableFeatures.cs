using System.Collections.Generic;

namespace DORLATIX.Security.Licensing
{
    /// <summary>
    /// Implemented by plugins whose use, or parts of it, need a licence.
    /// </summary>
    public interface ILicensableFeatures
    {
        IEnumerable<LicensedFeature> LicensedFeatures { get; }
    }
}
