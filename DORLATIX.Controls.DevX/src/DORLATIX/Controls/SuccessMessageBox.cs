/*
 * Shows a message and caption in a modal SuccessForm and disposes the form once it closes.
 */
using System.Windows.Forms;

namespace DORLATIX.Controls
{
    public class SuccessMessageBox
    {
        public static void Show(string message, string caption)
        {
            using (SuccessForm _dlg = new SuccessForm())
            {
                _dlg.Text = caption;
                _dlg.Message = message;
                _dlg.ShowDialog();
            }
        }

    }
}
