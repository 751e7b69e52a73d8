// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraEditors scroll bars on the Windows Forms ones.
namespace DevExpress.XtraEditors
{
    public class HScrollBar : System.Windows.Forms.HScrollBar
    {
    }

    public class VScrollBar : System.Windows.Forms.VScrollBar
    {
    }
}
