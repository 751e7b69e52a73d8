/*
 * Hosts a PythonEditorControl that fills the window. EditText is passed straight through to the
 * control's text.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ScintillaNET;

namespace DORLATIX.Controls.DevX
{
    public partial class FormPythonEditor : XtraForm
    {
        public FormPythonEditor()
        {
            InitializeComponent();
        }

        public string EditText
        {
            get { return this.pythonEditorControl1.EditText; }
            set { this.pythonEditorControl1.EditText = value; }
        }
    }
}
