/*
 * Tests several controls and behaviors: a pendant dialog behavior, validated text edits, the unit
 * picker, the source picker, toast notifications and the device connection notifier. Most tests
 * build and show their forms inside Ui.Run with an async body, and they wait with Ui.Until for
 * results that arrive later. ChannelManager, UnitsManager and DynoPortal are shared by all tests,
 * so tests pick distinct source numbers or put shared settings back. PickerExtensions reach into
 * the pickers' child list boxes, found by type or designer name, to read and set what the user
 * would see.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.DevX;
using DORLATIX.Controls.DevX.Behavior;
using DORLATIX.DevicePortal;
using DORLATIX.Devices.DynoRT.Pendant;
using DORLATIX.Tests.Portal;
using DORLATIX.Tests.Suite;
using Xunit;

namespace DORLATIX.Tests.Controls
{
    public class ControlsTests
    {
        /// <summary>
        /// Plain property holder that the edit behaviors bind to by property name.
        /// </summary>
        class Target
        {
            public int Count { get; set; }
            public double Factor { get; set; }
        }

        [Fact]
        public void PendantRockerPressesTheFormsButtons()
        {
            Ui.Run(async () =>
            {
                var form = new Form();
                var ok = new Button { DialogResult = DialogResult.OK };
                var cancel = new Button { DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[] { ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                int ups = 0;
                // The behavior hooks the form's pendant buttons. Rocker 08 goes to UpButtonAction,
                // and a rocker 12 press reaches the form's accept button.
                var behavior = BasicPendantDialogBehavior.AttachTo(form);
                // The delegate must return a bool. `++ups > 0` counts each call and always returns
                // true.
                behavior.UpButtonAction = () => ++ups > 0;
                bool accepted = false;
                ok.Click += (s, e) => accepted = true;
                form.Show();

                // Fires the button straight through the portal, with no connected dyno, so exactly
                // one up action runs.
                DynoPortal.FirePendantButton(PendantChannelID.Pendant_Rocker_08, true, null);
                Assert.Equal(1, ups);
                // OK comes as the pendant sends it: a sample of its rocker 12 channel.
                using (var dyno = new ConnectedDyno())
                {
                    // Posting 0 and then 1 gives the rocker channel a released-then-pressed pair
                    // of samples. The trailing 0 leaves it released before the connection is
                    // disposed.
                    dyno.Post(PendantChannelID.Pendant_Rocker_12, 0, SourceTypeID.Pendant);
                    dyno.Post(PendantChannelID.Pendant_Rocker_12, 1, SourceTypeID.Pendant);
                    await Ui.Until(() => accepted);
                    dyno.Post(PendantChannelID.Pendant_Rocker_12, 0, SourceTypeID.Pendant);
                }

                // Once the form is closed the pendant no longer reaches it.
                form.Close();
                // After Close the same button press must leave the counter at 1.
                DynoPortal.FirePendantButton(PendantChannelID.Pendant_Rocker_08, true, null);
                Assert.Equal(1, ups);
                await Task.Yield();
            });
        }

        [Fact]
        public void ValidatedTextEditsWriteOnlyValidValues()
        {
            var target = new Target { Count = 3, Factor = 1.5 };
            var countEdit = new TextEdit();
            var factorEdit = new TextEdit();
            // The range is -1 to 15 inclusive, so "12" is accepted and "16" further down is
            // refused.
            var count = new IntTextEditBehavior(countEdit, target, nameof(Target.Count)) { MinValue = -1, MaxValue = 15 };
            var factor = new DoubleTextEditBehavior(factorEdit, target, nameof(Target.Factor));
            // The behavior fills the edit from the property when it is built, so the text shows 3
            // before anything is typed.
            Assert.Equal("3", countEdit.Text);

            // Changing Text writes through at once; no validation call is needed for a valid
            // value.
            countEdit.Text = "12";
            // Formatted in the current culture rather than written as a literal, so the text
            // carries that culture's decimal separator.
            factorEdit.Text = (2.25).ToString();
            Assert.Equal(12, target.Count);
            Assert.Equal(2.25, target.Factor);

            // Out of range and unparsable text are refused and leave the property alone.
            countEdit.Text = "16";
            // UpdateValidation returns false for 16, which is one above MaxValue, and the property
            // keeps 12.
            Assert.False(count.UpdateValidation());
            factorEdit.Text = "abc";
            Assert.False(factor.UpdateValidation());
            Assert.Equal(12, target.Count);
            Assert.Equal(2.25, target.Factor);

            // Once disposed, the behavior no longer writes, so typing 5 leaves Count at 12.
            count.Dispose();
            countEdit.Text = "5";
            Assert.Equal(12, target.Count);
        }

        [Fact]
        public void UnitPickerSelectsTheApplicationUnit()
        {
            Ui.Run(async () =>
            {
                // The program clears the designer flag at start; only then is the list filled.
                Started.Run();
                var popup = new UnitPickerPopupEditor();
                var picker = popup.UnitSelect;
                Assert.Contains(UnitType.Speed, picker.SelectedUnitTypeItems());

                // Setting a unit also switches the picker's unit type to that unit's group.
                picker.SelectedUnit = Unit.Speed.kph;
                Assert.Equal(UnitType.Speed, picker.SelectedUnitType);
                Assert.Equal(Unit.Speed.kph, picker.SelectedUnit);

                // A unit picked in the list becomes the selected unit of its group.
                UnitsManager.SelectUnit(Unit.Speed.mph);
                picker.SelectUnitInList(Unit.Speed.mps);
                Assert.Equal(Unit.Speed.mps, UnitsManager.GetSelectedUnit(UnitType.Speed));

                // A change made elsewhere is followed by the picker.
                UnitsManager.SelectUnit(Unit.Speed.fps);
                Assert.Equal(Unit.Speed.fps, picker.SelectedUnit);
                // Puts Speed back to mph, the selection this test made earlier in the shared
                // UnitsManager.
                UnitsManager.SelectUnit(Unit.Speed.mph);
                popup.Dispose();
                await Task.Yield();
            });
        }

        [Fact]
        public void SourcePickerListsSupportedSourcesAndSearches()
        {
            // Source types 211 to 213 are kept to this test. 213 is marked Hidden, so it should
            // never be listed.
            ChannelManager.AddSupported(new[]
            {
                new Channel(new ChannelID((SourceTypeID)211, 0, 1), new ChannelInfo("Picker Dyno", "PD", "Speed", "Drum", 0, false, null, ChannelVisibility.Visible)),
                new Channel(new ChannelID((SourceTypeID)212, 0, 1), new ChannelInfo("Picker Wideband", "PW", "AFR", "Engine", 0, false, null, ChannelVisibility.Visible)),
                new Channel(new ChannelID((SourceTypeID)213, 0, 1), new ChannelInfo("Picker Hidden", "PH", "X", "Y", 0, false, null, ChannelVisibility.Hidden)),
            });
            // Sources other tests left in the shared ChannelManager are excluded.
            var others = ChannelManager.GetSupportedChannels().Select(c => c.SourceType)
                .Where(s => (int)s < 211 || (int)s > 213).Distinct().ToList();
            Ui.Run(async () =>
            {
                var picker = new SourcePicker();
                // The sources passed are the ones left out: 212 is passed and missing, 211 is not
                // passed and is shown, and 213 stays out because of its visibility.
                picker.PopulateSources(others.Concat(new[] { (SourceTypeID)212 }));
                var names = picker.Items();
                Assert.Contains("Picker Dyno", names);
                Assert.DoesNotContain("Picker Wideband", names);
                Assert.DoesNotContain("Picker Hidden", names);

                // This time 212 is not excluded. The lower-case "wideb" still finds "Picker
                // Wideband", and the single hit becomes the selection.
                picker.PopulateSources(others);
                picker.UpdateSearchResults("wideb");
                Assert.Equal(new[] { "Picker Wideband" }, picker.Items());
                Assert.Equal("Picker Wideband", picker.SelectedName);
                Assert.Equal((SourceTypeID)212, picker.SelectedSourceType);
                await Task.Yield();
            });
        }

        [Fact]
        public void ToastShowsItsMessageOverTheParent()
        {
            Ui.Run(async () =>
            {
                var form = new Form { Width = 400, Height = 300 };
                form.Show();
                var toast = ToastNotification.ShowMessage("Saved", ToastNotification.SHOW_SHORT, form, DisplayPosition.IN_TOP_LEFT);
                Assert.Equal("Saved", toast.Message);
                Assert.Equal(ToastNotification.SHOW_SHORT, toast.ShowLength);

                // A parent without a window gets no toast.
                Assert.Null(ToastNotification.ShowMessage("x", 1000, new Form(), DisplayPosition.IN_CENTER));
                await Task.Yield();
            });
        }

        [Fact]
        public void ConnectingAndDisconnectingADynoIsToastedInTheFocusedWindow()
        {
            Ui.Run(async () =>
            {
                var form = new Form();
                var box = new TextBox();
                form.Controls.Add(box);
                form.Show();
                box.Focus();
                // Registered here and unregistered in finally, so the shared notifier never keeps
                // this form after the test, even when an assert fails.
                DeviceConnectionNotifier.Instance.RegisterSubscriber(form);
                // Waits until an open toast's message ends with the text. EndsWith lets the test
                // ignore whatever text comes before the state word.
                Task Toast(string text) => Ui.Until(() => Application.OpenForms.OfType<ToastNotification>().FirstOrDefault(t => t.Message.EndsWith(text)));
                try
                {
                    using (new ConnectedDyno())
                    {
                        await Toast(" Connected");
                        // Under Mono the toast takes the focus: the user clicks back into the window.
                        form.Activate();
                        box.Focus();
                    }
                    await Toast(" Disconnected");
                }
                finally
                {
                    DeviceConnectionNotifier.Instance.UnregisterSubscriber(form);
                }
            });
        }
    }

    static class PickerExtensions
    {
        /// <summary>
        /// Returns the first match among the direct children, else searches each child's subtree in
        /// turn. It returns null when no control of type T is found.
        /// </summary>
        static T Find<T>(Control parent) where T : Control =>
            parent.Controls.OfType<T>().Concat(parent.Controls.Cast<Control>().Select(Find<T>)).FirstOrDefault(c => c != null);

        /// <summary>
        /// Finds the child by designer name anywhere below the parent. Single throws if it is
        /// absent or repeated.
        /// </summary>
        static ListBoxControl List(Control parent, string name) => (ListBoxControl)parent.Controls.Find(name, true).Single();

        public static object[] SelectedUnitTypeItems(this UnitSelectControl picker) =>
            List(picker, "listBoxControlUnitTypes").Items.Cast<object>().ToArray();

        public static void SelectUnitInList(this UnitSelectControl picker, Unit unit)
        {
            var units = List(picker, "listBoxControlUnits");
            // Selects the unit by its position in the list box, as a user click would.
            units.SelectedIndex = units.Items.IndexOf(unit);
        }

        public static string[] Items(this SourcePicker picker) =>
            Find<ListBoxControl>(picker).Items.Cast<string>().ToArray();
    }
}
