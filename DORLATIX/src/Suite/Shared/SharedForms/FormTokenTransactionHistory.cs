/*
 * Loads token transaction history from TunesClient page by page and binds it to a tree list when
 * the form is shown. UpdateHistoryAsync clears the tree and the list, fetches every page while a
 * wait form is shown, and then binds the results. After that, Shown turns off auto width,
 * best-fits the columns, and disables editing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using DORLATIX.Localization;
using DORLATIX.Suite.SharedForms;
using DORLATIX.Web.Client;
using DevExpress.XtraEditors;

namespace DORLATIX.Suite.Shared.SharedForms
{
    public partial class FormTokenTransactionHistory : XtraForm
    {
        /// <summary>
        /// Accumulates records across all fetched pages and serves as the tree list's data source;
        /// it is cleared on each refresh.
        /// </summary>
        List<UniversalTokenTransaction> TransactionRecords = new List<UniversalTokenTransaction>();

        public FormTokenTransactionHistory()
        {
            InitializeComponent();
        }

        private async void FormLicenseTransactionHistory_Shown(object sender, EventArgs e)
        {
            await UpdateHistoryAsync();

            treeListHistory.OptionsView.AutoWidth = false;
            treeListHistory.BestFitColumns();
            treeListHistory.OptionsBehavior.Editable = false;
        }


        private async Task UpdateHistoryAsync()
        {
            // BeginUpdate suspends redraw until the matching EndUpdate at the end, which is also
            // reached after the catch.
            treeListHistory.BeginUpdate();
            treeListHistory.DataSource = null;
            treeListHistory.ClearNodes();

            try
            {
                using (new QuickWaitForm(this, "Gathering Token Transaction History...".Localize(), "Please wait...".Localize()))
                {
                    TransactionRecords.Clear();

                    // Pages are numbered from 1: page starts at 0 and is incremented before each
                    // request, and requests continue while HasNextPage is true, so three pages
                    // mean calls for 1, 2 and 3.
                    int page = 0;
                    UniversalTokenTransactionHistory history;
                    do
                    {
                        page++;

                        history = await TunesClient.GetTokenTransactionHistory(page);

                        // A page with null Transactions adds nothing, but the loop still follows
                        // its HasNextPage.
                        if (history.Transactions != null) TransactionRecords.AddRange(history.Transactions);

                    } while (history.HasNextPage);
                }
            }
            catch (Exception ex)
            {
                // The using block has already disposed the wait form before this message shows;
                // records from pages fetched before the failure are kept and still bound below.
                XtraMessageBox.Show(this, ("There was an error getting transaction history.\r\n\r\n" + ex.Message).Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                DORLATIX.Diagnostics.Logger.E(ex.ToString());
            }

            if( TransactionRecords != null ) treeListHistory.DataSource = TransactionRecords;

            treeListHistory.EndUpdate();
        }
    }
}
