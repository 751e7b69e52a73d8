/*
 * Shows FormDatatypeProperties over a new Datatype, types into its private editors through
 * reflection, and checks what is written back into the datatype. The test also checks that an
 * out-of-range precision is refused and that the width combo boxes offer their four widths.
 */
using System.Linq;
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
                // The datatype is bound after Show, and the editors write into it as their text
                // changes.
                dlg.EditValue = datatype;
                // Reads a private designer field of the dialog by name. The cast throws if the
                // field has another type.
                T Field<T>(string name) => (T)typeof(FormDatatypeProperties).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dlg);
                TextEdit Edit(string name) => Field<TextEdit>(name);

                Edit("textEditFactor").Text = "0.5";
                Edit("textEditPrecision").Text = "20";
                // A precision of 20 is refused, so Precision keeps -1, the value of a new Datatype
                // here.
                Assert.Equal(-1, datatype.Precision);
                Edit("textEditPrecision").Text = "2";

                Assert.Equal(0.5, datatype.Factor);
                Assert.Equal(2, datatype.Precision);

                // The widths are offered; a picked one lands in the datatype.
                var width = Field<ComboBoxEdit>("comboBoxEditFieldWidth");
                Assert.Equal(new object[] { FieldWidth.VARIABLE_BYTE_LENGTH, FieldWidth.BYTE, FieldWidth.WORD, FieldWidth.DWORD }, width.Properties.Items.Cast<object>());
                width.SelectedItem = FieldWidth.WORD;
                Field<ComboBoxEdit>("comboBoxEditSkipWidth").SelectedItem = FieldWidth.DWORD;
                Assert.Equal((FieldWidth.WORD, FieldWidth.DWORD), (datatype.Width, datatype.SkipWidth));
                await Task.Yield();
            });
        }
    }
}
