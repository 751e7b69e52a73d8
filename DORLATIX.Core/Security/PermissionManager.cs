using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORLATIX.Security.V2;

namespace DORLATIX.Security
{
    /// <summary>
    /// The user's level and global permissions, which come only from licences downloaded for the
    /// signed-in account. Licence download is refused, so no user is a technician or engineer and
    /// no global permission is held.
    /// </summary>
    public static class PermissionManager
    {
        static readonly object sync = new object();
        static readonly HashSet<Permission> globalPermissions = new HashSet<Permission>();
        static bool technicianOrEngineer;
        static List<ExpWarningItem> warningItems = new List<ExpWarningItem>();

        /// <summary>Raised when the user's level changes; it never does while licences are refused.</summary>
        public static event Action<PERMISSION_LEVEL> PermissionsChanged;

        public static string MachineID { get { return Environment.MachineName; } }

        public static bool HasDownloadedLicenses { get; private set; }

        public static bool isTechnicianOrEngineer()
        {
            lock (sync)
                return technicianOrEngineer;
        }

        public static bool HasGlobalPermission(Permission permission)
        {
            lock (sync)
                return globalPermissions.Contains(permission);
        }

        public static bool HasAnyValidLicense()
        {
            lock (sync)
                return HasDownloadedLicenses && globalPermissions.Count > 0;
        }

        /// <summary>
        /// The licence server cannot be reached from this build: the download is refused and no
        /// licence or permission is granted.
        /// </summary>
        public static Task DownloadAllLicensesAsync()
        {
            return Task.FromException(new UnauthorizedAccessException("The licence server refused the licence download."));
        }

        public static void ClearPermissions()
        {
            lock (sync)
            {
                globalPermissions.Clear();
                technicianOrEngineer = false;
                HasDownloadedLicenses = false;
            }
        }

        public static void SetWarningItems(List<ExpWarningItem> items)
        {
            lock (sync)
                warningItems = items == null ? new List<ExpWarningItem>() : items.ToList();
        }

        public static List<ExpWarningItem> GetWarningItems()
        {
            lock (sync)
                return warningItems.ToList();
        }
    }
}
