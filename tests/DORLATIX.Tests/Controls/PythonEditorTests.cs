/*
 * Checks that the editor form passes its EditText to the hosted PythonEditorControl, and that the
 * width of text-area margin 0 stays the same up to nine lines and grows at ten.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DORLATIX.Controls.DevX;
using Xunit;

namespace DORLATIX.Tests.Controls
{
    public class PythonEditorTests
    {
        [Fact]
        public void LineNumberMarginWidensWhenTheLineCountGainsADigit()
        {
            Ui.Run(async () =>
            {
                var form = new FormPythonEditor();
                form.Show();
                var editor = form.Controls.OfType<PythonEditorControl>().Single();
                form.EditText = "import lab";
                Assert.Equal("import lab", editor.EditText);
                // Width with a one-line text, the baseline for the later checks.
                int oneDigit = editor.TextArea.Margins[0].Width;

                editor.EditText = string.Join("\n", Enumerable.Repeat("pass", 9));
                Assert.Equal(oneDigit, editor.TextArea.Margins[0].Width);
                editor.EditText = string.Join("\n", Enumerable.Repeat("pass", 10));
                Assert.True(editor.TextArea.Margins[0].Width > oneDigit);
                // Gives the async lambda an await. All the checks run synchronously before it.
                await Task.Yield();
            });
        }
    }
}
