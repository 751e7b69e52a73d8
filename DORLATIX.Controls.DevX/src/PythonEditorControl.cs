namespace DORLATIX.Controls.DevX
{
	public partial class PythonEditorControl : DevExpress.XtraEditors.XtraUserControl
	{
	}
}
