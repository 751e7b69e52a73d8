/*
 * Checks the grid axis editor form. Each test stores an axis template for an RPM channel with
 * AxisTemplateManager, opens the editor with RPM as the X axis and throttle as the Y axis, and
 * drives the DevXGrid with key events and button clicks. The tests cover editing and applying a
 * breakpoint and refusing an axis that changes direction. They also cover interpolating from the
 * context menu, generating an axis from the From/To/Increment fields, validating those fields, and
 * seeding them from logged samples. Message boxes are answered by a timer so that modal dialogs do
 * not stall a test. Each test stores its own RPM template before opening the form, since the form
 * shows the stored template first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DORLATIX.Channels;
using DORLATIX.Controls.DevX.Grids;
using DORLATIX.Files.AxisTemplate;
using DORLATIX.Suite.SharedForms;
using Xunit;
using static DORLATIX.Tests.ControlEvents;

namespace DORLATIX.Tests.Suite
{
    public class FormGridEditTests
    {
        /// <summary>
        /// Ids 931 and 932 are used only in this class.
        /// </summary>
        static readonly ChannelID Rpm = new ChannelID(SourceTypeID.Dyno, 0, 931);
        static readonly ChannelID Throttle = new ChannelID(SourceTypeID.Dyno, 0, 932);

        /// <summary>
        /// Searches all descendants, not just direct children; Single throws if the name is missing
        /// or repeated.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>Types a value into the grid's selected cell and presses Enter.</summary>
        static void Type(DevXGrid grid, string text)
        {
            // Sending the first character as a key press opens the grid's MemoEdit cell editor.
            // The whole text is then set on the editor, and Enter commits it. An empty text throws
            // at text[0].
            Send(grid, "OnKeyPress", new KeyPressEventArgs(text[0]));
            MemoEdit editor = grid.Controls.OfType<MemoEdit>().Single();
            editor.Text = text;
            Send(editor, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        }

        /// <summary>
        /// Takes row 0 of every column, so the axis is read along the first row; a template of
        /// 1000, 2000, 3000 comes back as those three values.
        /// </summary>
        static float[] Axis(DevXGrid grid)
        {
            float[,] values = grid.Values;
            return Enumerable.Range(0, values.GetLength(0)).Select(c => values[c, 0]).ToArray();
        }

        /// <summary>Opens the editor for the RPM (X) and throttle (Y) axes with RPM chosen, once its Shown handler has filled it.</summary>
        static async Task<FormGridEdit> Open(float[] throttleAxis = null)
        {
            // YAxisVals is the axis the form shows for throttle when throttle has no template; it
            // is null unless a test passes one.
            var form = new FormGridEdit { XAxisChannelID = Rpm, YAxisChannelID = Throttle, YAxisVals = throttleAxis, SelectedChannel = Rpm };
            form.Show();
            var combo = Find<ComboBoxEdit>(form, "comboBoxEditChannel");
            // The form's Shown handler fills the channel combo, so two items mean the form is
            // ready to use.
            await Ui.Until(() => combo.Properties.Items.Count >= 2, 2);
            // Exactly two entries, one for each axis channel.
            Assert.Equal(2, combo.Properties.Items.Count);
            return form;
        }

        /// <summary>Clicks OK on every message box that opens while the action runs; gives their captions.</summary>
        static List<string> AnswerMessageBoxes(Action action)
        {
            var captions = new List<string>();
            // A WinForms timer ticks on the UI thread even while a modal box runs its own message
            // loop, so it can close boxes opened inside action.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Boxes are found by a type name containing MessageBox. ToArray copies the list
                // because closing a form changes Application.OpenForms during the loop.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToArray())
                {
                    captions.Add(box.Text);
                    // Setting OK and closing ends the box's modal loop, so action can continue.
                    box.DialogResult = DialogResult.OK;
                    box.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return captions;
        }

        [Fact]
        public void EditsAChannelsAxisAndApplySavesItAsItsTemplate()
        {
            // Seeds a three-breakpoint RPM template that the form must show first.
            AxisTemplateManager.SetGridAxis(Rpm, new float[] { 1000, 2000, 3000 });
            var changed = new List<GridAxisChangedArgs>();
            // Kept in a variable so that the same delegate can be removed in finally.
            Action<GridAxisChangedArgs> handler = changed.Add;
            AxisTemplateManager.OnGridAxisTemplateChanged += handler;
            try
            {
                Ui.Run(async () =>
                {
                    FormGridEdit form = await Open(throttleAxis: new float[] { 10, 20, 30, 40 });
                    var grid = Find<DevXGrid>(form, "gridView1");
                    // The saved template comes first.
                    Assert.Equal(new float[] { 1000, 2000, 3000 }, Axis(grid));
                    // The column count field matches the template's three breakpoints.
                    Assert.Equal("3", Find<TextEdit>(form, "textEditColCount").Text);

                    // The user types 2500 over the second breakpoint and applies.
                    grid.Focus();
                    // Right moves the selection from the first breakpoint to the second, which
                    // Type then overwrites.
                    Send(grid, "OnKeyDown", new KeyEventArgs(Keys.Right));
                    Type(grid, "2500");
                    Assert.Equal(new float[] { 1000, 2500, 3000 }, Axis(grid));
                    Find<SimpleButton>(form, "simpleButtonApply").PerformClick();
                    // Apply stores the edited axis as RPM's template and raises
                    // OnGridAxisTemplateChanged for RPM.
                    Assert.Equal(new float[] { 1000, 2500, 3000 }, AxisTemplateManager.GetGridAxis(Rpm));
                    Assert.Equal(Rpm, changed.Last().ChanID);

                    // Throttle has no template: the axis the caller gave is shown.
                    Find<ComboBoxEdit>(form, "comboBoxEditChannel").SelectedIndex = 1;
                    // Choosing index 1, the throttle entry, reloads the grid with that channel's
                    // axis.
                    Assert.Equal(new float[] { 10, 20, 30, 40 }, Axis(grid));

                    Find<SimpleButton>(form, "simpleButtonClose").PerformClick();
                    // Closing through the button leaves the form with DialogResult.OK.
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                });
            }
            finally
            {
                // Unsubscribes even if the UI body failed, so this list does not keep collecting
                // events.
                AxisTemplateManager.OnGridAxisTemplateChanged -= handler;
            }
        }

        [Fact]
        public void ApplyRefusesAnAxisThatNeitherRisesNorFalls()
        {
            // With 1, 2, 3 stored, changing the first value to 5 makes the axis fall and then
            // rise.
            AxisTemplateManager.SetGridAxis(Rpm, new float[] { 1, 2, 3 });
            Ui.Run(async () =>
            {
                FormGridEdit form = await Open();
                var grid = Find<DevXGrid>(form, "gridView1");
                var apply = Find<SimpleButton>(form, "simpleButtonApply");
                grid.Focus();
                Send(grid, "OnKeyDown", new KeyEventArgs(Keys.Left));   // selects the first breakpoint
                Type(grid, "5");   // 5, 2, 3

                // Apply shows one box captioned Error and leaves the stored template untouched.
                List<string> boxes = AnswerMessageBoxes(apply.PerformClick);
                Assert.Equal(new[] { "Error" }, boxes);
                Assert.Equal(new float[] { 1, 2, 3 }, AxisTemplateManager.GetGridAxis(Rpm));

                // A falling axis is as good as a rising one.
                Send(grid, "OnKeyDown", new KeyEventArgs(Keys.Right));
                // Two presses of Right move the selection from the first breakpoint to the third.
                Send(grid, "OnKeyDown", new KeyEventArgs(Keys.Right));
                Type(grid, "1");   // 5, 2, 1
                // 5, 2, 1 falls all the way, so no box appears and the axis is saved.
                Assert.Empty(AnswerMessageBoxes(apply.PerformClick));
                Assert.Equal(new float[] { 5, 2, 1 }, AxisTemplateManager.GetGridAxis(Rpm));
            });
        }

        [Fact]
        public void InterpolateFromTheMenuLinesUpTheSelectedBreakpointsInOneChange()
        {
            // Breakpoints 0, 7, 3, 30: the ends lie on a line with step 10, and the inner two are
            // off it.
            AxisTemplateManager.SetGridAxis(Rpm, new float[] { 0, 7, 3, 30 });
            Ui.Run(async () =>
            {
                FormGridEdit form = await Open();
                var grid = Find<DevXGrid>(form, "gridView1");
                var changes = new List<int>();
                // Records the cell count of each change event, to check that interpolation arrives
                // as a single event.
                grid.MultipleCellValuesChanged += (s, e) => changes.Add(e.CellsChanged.Length);
                grid.Focus();
                // Ctrl+A selects every breakpoint, so the menu command works on the whole row.
                Send(grid, "OnKeyDown", new KeyEventArgs(Keys.A | Keys.Control));

                // The ContextMenu item is found by its Name and clicked without the menu being
                // opened.
                grid.ContextMenu.MenuItems.Cast<MenuItem>().Single(i => i.Name == "Interpolate_Extrapolate_Horizontal").PerformClick();
                // The inner values are rebuilt on the line from 0 to 30 across four points: 30·1/3
                // = 10 and 30·2/3 = 20.
                Assert.Equal(new float[] { 0, 10, 20, 30 }, Axis(grid));
                // One event with two cells: only 7→10 and 3→20 change, and the ends keep their
                // values.
                Assert.Equal(new[] { 2 }, changes);
            });
        }

        [Fact]
        public void GenerateStepsFromFromPastToAndRefusesAStepAwayFromTo()
        {
            AxisTemplateManager.SetGridAxis(Rpm, new float[] { 1, 2, 3 });
            Ui.Run(async () =>
            {
                FormGridEdit form = await Open();
                var grid = Find<DevXGrid>(form, "gridView1");
                var generate = Find<SimpleButton>(form, "simpleButtonAutoAxis_Generate");
                // From and To stay fixed at 0 and 100, while Increment is varied below.
                Find<TextEdit>(form, "textEditAutoAxis_From").Text = "0";
                Find<TextEdit>(form, "textEditAutoAxis_To").Text = "100";
                var increment = Find<TextEdit>(form, "textEditAutoAxis_Increment");

                // 0 to 100 by 30 stops short at 90, so a fifth breakpoint reaches past 100.
                increment.Text = "30";
                Assert.Empty(AnswerMessageBoxes(generate.PerformClick));
                Assert.Equal(new float[] { 0, 30, 60, 90, 120 }, Axis(grid));
                // The column count field follows the generated length of five.
                Assert.Equal("5", Find<TextEdit>(form, "textEditColCount").Text);

                // A step of -30 runs away from To = 100, so Generate shows an Error box and leaves
                // the grid as it was.
                increment.Text = "-30";
                Assert.Equal(new[] { "Error" }, AnswerMessageBoxes(generate.PerformClick));
                Assert.Equal(new float[] { 0, 30, 60, 90, 120 }, Axis(grid));
            });
        }

        [Fact]
        public void AutoAxisFieldsRefuseTextThatIsNoNumber()
        {
            Ui.Run(async () =>
            {
                FormGridEdit form = await Open();
                var from = Find<TextEdit>(form, "textEditAutoAxis_From");
                // "ten" does not parse as a number.
                from.Text = "ten";
                var e = new CancelEventArgs();
                // Validation is raised directly with a fresh CancelEventArgs so that the test can
                // read Cancel back.
                Send(from, "OnValidating", e);
                Assert.True(e.Cancel);
                // The field's error text tells the user why the value was refused.
                Assert.StartsWith("Invalid value", from.ErrorText);

                from.Text = "10";
                // A new args object is needed because the first one already has Cancel set.
                e = new CancelEventArgs();
                Send(from, "OnValidating", e);
                Assert.False(e.Cancel);
            });
        }

        [Fact]
        public void AutoAxisRangeAndStepComeFromTheChannelsLoggedSamples()
        {
            // The axis channel as a log file holds it (file 0), with samples from 1500 to 6500.
            var logged = new ChannelID(Rpm) { FileIndex = 0 };
            // Precision is 0, matching the whole numbers the fields are expected to show.
            ChannelManager.AddAvailableChannel(logged, new ChannelInfo { Name = "Engine Speed", Precision = 0 });
            bool wasLogging = ChannelManager.Logging;
            // Logging is switched on around the adds and then set back to its earlier value.
            ChannelManager.Logging = true;
            // The samples are given out of order, so the form must use the minimum of 1500 and the
            // maximum of 6500, not the first and last values.
            foreach (double rpm in new[] { 3000.0, 1500, 6500, 4000 })
                ChannelManager.AddChannelSample(logged, new Sample(rpm, DateTime.Now));
            ChannelManager.Logging = wasLogging;
            try
            {
                Ui.Run(async () =>
                {
                    FormGridEdit form = await Open();
                    Assert.Equal("1500", Find<TextEdit>(form, "textEditAutoAxis_From").Text);
                    Assert.Equal("6500", Find<TextEdit>(form, "textEditAutoAxis_To").Text);
                    // The span is 6500 − 1500 = 5000, and the expected step of 250 divides it into
                    // 20 parts.
                    Assert.Equal("250", Find<TextEdit>(form, "textEditAutoAxis_Increment").Text);
                });
            }
            finally
            {
                // Removes the file-indexed channel whether or not the UI body passed.
                ChannelManager.RemoveAvailable(new[] { logged });
            }
        }
    }
}
