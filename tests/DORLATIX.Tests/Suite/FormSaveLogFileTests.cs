/*
 * Checks the save-log dialog. SuiteInfo.LogPath points at a fresh temp folder and the vehicle
 * details are set in SuiteInfo. The form must then suggest the next unused numbered name and place
 * it in the make/year subfolder. On OK it must store the file name, title and do-not-graph flag in
 * SuiteInfo. The second test expects a typed name that already exists to be bumped to the next
 * free number. Both tests write SuiteInfo statics and delete their temp folder in finally.
 */
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using DORLATIX.Suite;
using DORLATIX.Suite.Shared;
using Xunit;

namespace DORLATIX.Tests.Suite
{
    public class FormSaveLogFileTests
    {
        [Fact]
        public void SuggestsNextFreeNameInVehicleFolderAndSavesDetails()
        {
            // A random folder under the temp path keeps each run's files apart.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The expected layout is Make then Year under LogPath. Model is null and Customer
            // empty, and the GetFullPath assert shows that neither adds a folder level.
            string folder = Path.Combine(root, "Ford", "2010");
            Directory.CreateDirectory(folder);
            // Empty files are enough, since only the names are used here.
            File.WriteAllText(Path.Combine(folder, "run_3.wp8"), "");
            File.WriteAllText(Path.Combine(folder, "run_4.wp8"), "");
            SuiteInfo.LogPath = root;
            SuiteInfo.Make = "Ford";
            SuiteInfo.Model = null;
            SuiteInfo.Year = "2010";
            SuiteInfo.Customer = "";
            try
            {
                Ui.Run(async () =>
                {
                    var form = new FormSaveLogFile { BaseFilename = "run" };
                    form.Show();
                    await Task.Yield();

                    // Whichever of run_3/run_4 is newest, the numbers count up past the taken names.
                    Assert.Equal("run_5.wp8", form.Controls["textEditFileName"].Text);
                    // GetFullPath gives the folder without the file name.
                    Assert.Equal(folder, form.GetFullPath());

                    form.Controls["textEditTitle"].Text = "Pull 1";
                    ((CheckBox)form.Controls["checkEditDoNotGraph"]).Checked = true;
                    ((Button)form.Controls["simpleButtonOK"]).PerformClick();

                    // OK closes the form with DialogResult.OK before the saved details are read.
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                    Assert.Equal("run_5.wp8", SuiteInfo.FileName);
                    Assert.Equal("Pull 1", SuiteInfo.Title);
                    // The choice is read back through the getter and reset in finally.
                    Assert.True(SuiteInfo.GetDoNotGraphInDataCenter());
                });
            }
            finally
            {
                // Reset so that later code sees the flag cleared.
                SuiteInfo.SetDoNotGraphInDataCenter(false);
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void TypedNameOfAnExistingLogIsSavedUnderTheNextFreeName()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(root);
            // Only run_4 exists, so typing its name must give run_5.
            File.WriteAllText(Path.Combine(root, "run_4.wp8"), "");
            SuiteInfo.LogPath = root;
            // The vehicle details are cleared so that values left by the first test do not shape
            // the folder.
            SuiteInfo.Make = SuiteInfo.Model = SuiteInfo.Year = null;
            try
            {
                Ui.Run(async () =>
                {
                    var form = new FormSaveLogFile { BaseFilename = "run" };
                    form.Show();
                    await Task.Yield();
                    // Types the name of the file that already exists.
                    form.Controls["textEditFileName"].Text = "run_4.wp8";
                    ((Button)form.Controls["simpleButtonOK"]).PerformClick();
                    Assert.Equal("run_5.wp8", SuiteInfo.FileName);
                });
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
