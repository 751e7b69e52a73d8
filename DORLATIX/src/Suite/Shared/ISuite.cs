/*
 * Exposes only the suite's Close method, taking a sender and close reasons.
 */
using System.Windows.Forms;

namespace DORLATIX.Suite.Shared
{
    public interface ISuite
    {
        bool Close(object sender, CloseReasons closeReasons);
    }
}
