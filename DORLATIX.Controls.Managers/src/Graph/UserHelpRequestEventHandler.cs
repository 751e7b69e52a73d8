/*
 * Help request handler signature plus help kinds with explicit values zero to two.
 */
namespace DORLATIX.Controls.Managers.Graph
{
    public delegate void UserHelpRequestEventHandler(object sender, UserHelpRequestEventArgs e);

    public enum eHelpType
    {
        None = 0,
        Trim = 1,
        Shift = 2,
    }
}
