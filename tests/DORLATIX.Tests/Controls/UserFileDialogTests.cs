/*
 * Builds a folder tree under the temp directory and opens UserFileDialog on it, once to check the
 * file list and once to check the folder tree. With a BinaryFileLoader added as preview loader,
 * the list shows stock.bin with the type "Binary Image" and leaves out readme.md. Selecting that
 * item sets SelectedFile and enables the open button. The tree lists the root's folders under its
 * last top-level node, with the open folder nested under its parent. Both tests delete the folder
 * tree in finally, even when an assertion fails.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DORLATIX.Controls.DevX.Dialogs;
using Xunit;

namespace DORLATIX.Tests.Controls
{
    public class UserFileDialogTests
    {
        [Fact]
        public void OpenFolderListsTheFilesALoaderReadsAndPicksOne()
        {
            // A GUID suffix in N format gives each run a folder of its own.
            string root = Path.Combine(Path.GetTempPath(), "UserFileDialogTests-" + System.Guid.NewGuid().ToString("N"));
            DirectoryInfo tunes = Directory.CreateDirectory(Path.Combine(root, "bike", "tunes"));
            // The bytes are only file content. The test checks the file's name and type.
            File.WriteAllBytes(Path.Combine(tunes.FullName, "stock.bin"), new byte[] { 1, 2 });
            // A file that no added loader reads.
            File.WriteAllText(Path.Combine(tunes.FullName, "readme.md"), "not a tune");
            try
            {
                Ui.Run(async () =>
                {
                    var dialog = new UserFileDialog { RootDirectory = new DirectoryInfo(root), OpenDirectory = tunes };
                    dialog.AddPreviewLoader(new BinaryFileLoader());
                    dialog.Show();
                    var list = (ListView)dialog.Controls.Find("propertyListView", true).Single();
                    // The folders are read on the first paint.
                    await Ui.Until(() => list.Items.Count > 0, 2);
                    // Single proves that readme.md is not listed.
                    ListViewItem item = list.Items.Cast<ListViewItem>().Single();
                    Assert.Equal("stock.bin", item.Text);
                    // Column 1 holds the type name the loader gives the file.
                    Assert.Equal("Binary Image", item.SubItems[1].Text);

                    item.Selected = true;
                    Assert.Equal(Path.Combine(tunes.FullName, "stock.bin"), dialog.SelectedFile.FullName);
                    Assert.True(dialog.Controls.Find("openButton", true).Single().Enabled);
                });
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void TreeShowsTheRootsFoldersWithTheOpenFolderUnderItsParent()
        {
            string root = Path.Combine(Path.GetTempPath(), "UserFileDialogTests-" + System.Guid.NewGuid().ToString("N"));
            DirectoryInfo tunes = Directory.CreateDirectory(Path.Combine(root, "bike", "tunes"));
            // An empty folder beside bike. It must still be listed.
            Directory.CreateDirectory(Path.Combine(root, "car"));
            try
            {
                Ui.Run(async () =>
                {
                    var dialog = new UserFileDialog { RootDirectory = new DirectoryInfo(root), OpenDirectory = tunes };
                    dialog.Show();
                    var tree = (TreeList)dialog.Controls.Find("treeList1", true).Single();
                    // The folders are read on the first paint.
                    await Ui.Until(() => tree.Nodes.Count > 0 && tree.Nodes.Last().Nodes.Count > 0, 2);
                    // Sorted by name, so the check does not depend on the tree's order.
                    TreeListNode[] folders = tree.Nodes.Last().Nodes.OrderBy(n => ((DirectoryInfo)n.Tag).Name).ToArray();
                    Assert.Equal(new[] { "bike", "car" }, folders.Select(n => ((DirectoryInfo)n.Tag).Name));
                    Assert.Equal("tunes", ((DirectoryInfo)folders[0].Nodes.Single().Tag).Name);
                });
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
