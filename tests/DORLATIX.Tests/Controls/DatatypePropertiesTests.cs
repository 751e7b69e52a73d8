using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DORLATIX.Controls.DevX.Dialogs;
using DORLATIX.Reflash.definition;
using Xunit;

namespace DORLATIX.Tests.Controls
{
    public class DatatypePropertiesTests
    {
        [Fact]
        public void DialogWritesValidEntriesIntoTheDatatypeAndRejectsAPrecisionOutOfRange()
        {
            Ui.Run(async () =>
            {
                var datatype = new Datatype();
                var dlg = new FormDatatypeProperties();
                dlg.Show();
                dlg.EditValue = datatype;
                TextEdit Edit(string name) => (TextEdit)typeof(FormDatatypeProperties).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);

                Edit("textEditFactor").Text = "0.5";
                Edit("textEditPrecision").Text = "20";
                Assert.Equal(-1, datatype.Precision);
                Edit("textEditPrecision").Text = "2";

                Assert.Equal(0.5, datatype.Factor);
                Assert.Equal(2, datatype.Precision);
                await Task.Yield();
            });
        }
    }
}
