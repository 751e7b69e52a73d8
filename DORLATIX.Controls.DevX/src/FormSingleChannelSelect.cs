using System.Windows.Forms;

namespace DORLATIX.Controls.DevX
{
	public partial class FormSingleChannelSelect : DevExpress.XtraEditors.XtraForm
	{
	}
}
