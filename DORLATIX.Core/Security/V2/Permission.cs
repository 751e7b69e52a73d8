namespace DORLATIX.Security.V2
{
    /// <summary>
    /// Global permissions an account's downloaded licences can grant.
    /// </summary>
    public enum Permission
    {
        None,
        Test_Mark_Points
    }
}
