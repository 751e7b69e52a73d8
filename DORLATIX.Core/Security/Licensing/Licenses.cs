namespace DORLATIX.Security.Licensing
{
    /// <summary>
    /// Licence checks for licensable applications and features.
    /// </summary>
    public static class Licenses
    {
        /// <summary>
        /// The licence host. No licence can be had in this build, so every check is refused.
        /// </summary>
        public static class Host
        {
            public static bool IsApplicationApprovedForUse(string applicationName)
            {
                return false;
            }
        }
    }
}
