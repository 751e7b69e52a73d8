using System.Drawing;
using System.Windows.Forms;

namespace DORLATIX.Utils
{
    /// <summary>
    /// A window's saved bounds and state, starting from the form's current ones.
    /// </summary>
    public class AppFormSizeLocation
    {
        public AppFormSizeLocation(Form form)
        {
            FormLocation = form.Location;
            FormSize = form.Size;
            WindowState = form.WindowState;
        }

        public Point FormLocation { get; set; }
        public Size FormSize { get; set; }
        public FormWindowState WindowState { get; set; }
    }
}
