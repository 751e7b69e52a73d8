using System;

namespace DORLATIX.Security
{
    /// <summary>
    /// A licence expiry warning kept in the user settings between runs.
    /// </summary>
    [Serializable]
    public class ExpWarningItem
    {
    }
}
