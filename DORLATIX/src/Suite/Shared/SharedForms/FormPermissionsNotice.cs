/*
 * Shows a read-only permissions notice with two check boxes whose states round-trip through public
 * fields. The caller sets the fields before showing the form. Shown copies them into the boxes,
 * and each CheckedChanged handler writes changes back for the caller to read after closing.
 */
using DevExpress.XtraEditors;
using System;
using System.Windows.Forms;

namespace DORLATIX.Suite.Shared.SharedForms
{
    public partial class FormPermissionsNotice : XtraForm
    {
        public bool DontShowAgain;
        public bool RemindSevenDaysPrior;

        public FormPermissionsNotice()
        {
            InitializeComponent();
        }

        private void checkEditDontShow_CheckedChanged(object sender, EventArgs e)
        {
            DontShowAgain = checkEditDontShow.Checked;
        }

        private void checkEditRemindMe_CheckedChanged(object sender, EventArgs e)
        {
            RemindSevenDaysPrior = checkEditRemindMe.Checked;
        }

        private void FormPermissionsNotice_Shown(object sender, EventArgs e)
        {
            // These fields, not the designer's initial check states, decide what the boxes show
            // once the form appears.
            checkEditDontShow.Checked = DontShowAgain;
            checkEditRemindMe.Checked = RemindSevenDaysPrior;

            memoEditAgreement.DeselectAll();
        }
    }
}
