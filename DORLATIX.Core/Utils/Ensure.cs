using System;

namespace DORLATIX.Utils
{
    /// <summary>
    /// Argument checks.
    /// </summary>
    public static class Ensure
    {
        /// <summary>
        /// Throws ArgumentNullException, naming the argument, when the value is null.
        /// </summary>
        public static void NotNull(object value, string name)
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }
    }
}
