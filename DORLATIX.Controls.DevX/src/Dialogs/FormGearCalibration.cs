/*
 * Empty DevExpress dialog whose constructor only builds the designer layout, a blank 925 by 411
 * client area.
 */
using DevExpress.XtraEditors;
using DORLATIX.Channels;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using DORLATIX.Utils;

namespace DORLATIX.Controls.DevX.Dialogs
{
    public partial class FormGearCalibration : XtraForm
    {
        public FormGearCalibration()
        {
            InitializeComponent();
        }
    }
}
