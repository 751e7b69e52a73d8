using System;
using System.IO;

namespace DORLATIX.Controls.DevX.Dialogs
{
    /// <summary>Compares folders by their full path.</summary>
    public static class DirectoryInfoExtensions
    {
        /// <summary>True when both name the same folder (case and a closing separator aside).</summary>
        public static bool IsSame(this DirectoryInfo directory, DirectoryInfo other)
        {
            if (directory == null || other == null)
                return directory == other;
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            return string.Equals(directory.FullName.TrimEnd(separators), other.FullName.TrimEnd(separators), StringComparison.OrdinalIgnoreCase);
        }
    }
}
