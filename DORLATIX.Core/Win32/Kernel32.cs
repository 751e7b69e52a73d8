using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace DORLATIX.Win32
{
    /// <summary>
    /// Windows kernel calls.
    /// </summary>
    public static class Kernel32
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetShortPathNameW", SetLastError = true)]
        private static extern int GetShortPathNameW(string longPath, StringBuilder shortPath, int bufferSize);

        /// <summary>
        /// Puts the short (8.3) form of an existing path into shortPath and returns its length; 0
        /// when the path does not exist. Systems other than Windows have no short names: there the
        /// short form is the full path.
        /// </summary>
        public static int GetShortPathName(string longPath, StringBuilder shortPath, int bufferSize)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return GetShortPathNameW(longPath, shortPath, bufferSize);
            if (!File.Exists(longPath) && !Directory.Exists(longPath))
                return 0;
            shortPath.Clear().Append(Path.GetFullPath(longPath));
            return shortPath.Length;
        }
    }
}
