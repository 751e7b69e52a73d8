namespace DORLATIX.Security
{
    /// <summary>The user's permission level that PermissionManager.PermissionsChanged reports.</summary>
    public enum PERMISSION_LEVEL
    {
    }
}
