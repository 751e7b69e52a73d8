/*
 * A fixed-size dialog that shows a message next to an image, with one button that closes it. Its
 * texts are localized once the designer has built the controls.
 */
using System;
using System.Windows.Forms;
using DORLATIX.Localization;
using DevExpress.XtraEditors;

namespace DORLATIX.Controls
{
    internal partial class SuccessForm : XtraForm
    {
        public SuccessForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that the controls exist when localization is
            // applied.
            LocalizeComponent();
        }

        private void LocalizeComponent()
        {
            this.Autolocalize(true);
        }

        public string Message
        {
            get
            {
                return labelControlMessage.Text;
            }
            set
            {
                labelControlMessage.Text = value;
            }
        }

        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
