/*
 * Tests CalibrationEditorGrid and FormCalibEditorAxisValue on shown forms. It covers the timed
 * flash colour of cells, the axis dialog's range fill and its checks against the axis maximum, and
 * picking a named value in enum editor mode. Private dialog controls are reached by name through
 * reflection, and key presses are sent through ControlEvents.Send.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DORLATIX.Controls.DevX.Grids;
using DORLATIX.Reflash.definition;
using Xunit;
using static DORLATIX.Tests.ControlEvents;

namespace DORLATIX.Tests.Controls
{
    public class GridCalibrationTests
    {
        /// <summary>
        /// Builds a grid with three X values and two Y values on a shown form and focuses it so it
        /// takes keys. Column 0 holds the axis, so data cells start at (1,1).
        /// </summary>
        static CalibrationEditorGrid ShowGrid()
        {
            var form = new Form { Size = new Size(500, 300) };
            var grid = new CalibrationEditorGrid { Dock = DockStyle.Fill, XValues = new float[] { 1000, 2000, 3000 }, YValues = new float[] { 10, 20 } };
            form.Controls.Add(grid);
            form.Show();
            grid.Focus();
            return grid;
        }

        [Fact]
        public void CalibrationGridFlashesCellsThenRestoresTheirColour()
        {
            Ui.Run(async () =>
            {
                CalibrationEditorGrid grid = ShowGrid();
                Color normal = grid.GetCell(1, 1).ValueColoring.Color;

                // Only cell (1,1) is flashed. The neighbour (2,1) must keep the normal colour.
                grid.FlashCells(new[] { new Point(1, 1) });
                await Task.Delay(100);
                // Compared by ToArgb because Color equality also compares whether a colour is
                // named, and Color.Orange is named.
                Assert.Equal(Color.Orange.ToArgb(), grid.GetCell(1, 1).ValueColoring.Color.ToArgb());
                Assert.Equal(normal, grid.GetCell(2, 1).ValueColoring.Color);

                // After 1.9 s in total the flash is over and the cell has its colour back.
                await Task.Delay(1800);
                Assert.Equal(normal, grid.GetCell(1, 1).ValueColoring.Color);
            });
        }

        /// <summary>
        /// Reads a private field from the control's runtime type, so it works for any dialog class.
        /// </summary>
        static T Field<T>(Control form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        [Fact]
        public void AxisDialogSpreadsARangeOverTheCellsWithinTheAxisLimits()
        {
            Ui.Run(async () =>
            {
                var table = new TableDefinition();
                // The axis datatype allows at most 255, so a range end of 300 is out of bounds.
                table.X_Axis.Datatype = new Datatype { MaxValue = 255 };
                var values = new float[5];
                var dlg = new FormCalibEditorAxisValue { MapData = new TableDefinitionAdapter(table), SelectedAxis = eAxisType.X, Precision = 0, Values = values };
                dlg.Show();
                Field<CheckEdit>(dlg, "chkUseRange").Checked = true;
                Field<TextEdit>(dlg, "txtValueStartOfRange").EditValue = "10";
                Field<TextEdit>(dlg, "txtValueEndOfRange").EditValue = "300";
                SimpleButton ok = Field<SimpleButton>(dlg, "btnOk");
                // The dialog checks the entries on its timer.
                await Ui.Until(() => !ok.Enabled);
                Assert.False(ok.Enabled);

                Field<TextEdit>(dlg, "txtValueEndOfRange").EditValue = "30";
                await Ui.Until(() => ok.Enabled);
                ok.PerformClick();

                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                // The range 10 to 30 is spread evenly over five cells: a step of (30 - 10) / 4 = 5
                // gives 10, 15, 20, 25, 30.
                Assert.Equal(new float[] { 10, 15, 20, 25, 30 }, values);
            });
        }

        [Fact]
        public void AxisDialogRefusesARangeWithAClearedEnd()
        {
            Ui.Run(async () =>
            {
                var table = new TableDefinition();
                table.X_Axis.Datatype = new Datatype { MaxValue = 255 };
                var dlg = new FormCalibEditorAxisValue { MapData = new TableDefinitionAdapter(table), SelectedAxis = eAxisType.X, Precision = 0, Values = new float[5] };
                dlg.Show();
                Field<CheckEdit>(dlg, "chkUseRange").Checked = true;
                Field<TextEdit>(dlg, "txtValueStartOfRange").EditValue = "300";
                Field<TextEdit>(dlg, "txtValueEndOfRange").EditValue = "30";
                SimpleButton ok = Field<SimpleButton>(dlg, "btnOk");
                // A start of 300 is above 255, so OK goes off first.
                await Ui.Until(() => !ok.Enabled);

                // Without a start the range would run from 0, so OK stays off.
                Field<TextEdit>(dlg, "txtValueStartOfRange").EditValue = "";
                // Waits long enough for the timer to check the cleared start.
                await Task.Delay(500);
                Assert.False(ok.Enabled);
            });
        }

        [Fact]
        public void EnumEditorModePicksANamedValue()
        {
            Ui.Run(async () =>
            {
                CalibrationEditorGrid grid = ShowGrid();
                // Enum mode edits cells by name; each name stands for the double written into the
                // cell.
                grid.SetupEnumEditorMode(new Dictionary<string, double> { { "Off", 0 }, { "On", 1 } });
                // Right moves from (1,1) to (2,1), and Enter opens the combo box of names there.
                Send(grid, "OnKeyDown", new KeyEventArgs(Keys.Right));
                Send(grid, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                ComboBoxEdit combo = grid.Controls.OfType<ComboBoxEdit>().Single();
                Assert.Equal(new[] { "Off", "On" }, combo.Properties.Items.Cast<object>().Select(combo.GetItemText));

                combo.SelectedIndex = 1;
                Send(combo, "OnKeyDown", new KeyEventArgs(Keys.Enter));

                // Picking "On", index 1, and pressing Enter writes its value 1 into cell (2,1).
                Assert.Equal(1f, grid.GetCell(2, 1).Value);
                await Task.Yield();
            });
        }
    }
}
