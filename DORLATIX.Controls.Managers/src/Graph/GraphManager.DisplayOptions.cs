/*
 * Manages the graph's display options and its keyboard and mouse handling. Each annotation flag
 * setter stores its new value, copies it to a menu check item, recomputes whether every flag is
 * off, rebuilds the table annotations and invalidates the graph, which keeps flags, menu and
 * tables in step. Keyboard input either runs edit-mode actions or moves the cursor or the second
 * trim marker along the x axis in tick or tenth-of-tick steps, using the rounding helpers to snap
 * to ticks. Clicking an axis label records which X or Y slot was chosen, then fills and shows the
 * channel popup menu, and a pick from that menu is routed into ContextMenuManager_ChannelSelected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Skins;
using DORLATIX.Channels;
using DORLATIX.Channels.Calculated;
using DORLATIX.Localization;
using DORLATIX.Suite.Shared;
using DORLATIX.Devices.DynoRT;
using DORLATIX.Controls.Graph;
using devX = DORLATIX.Controls.DevX;
using Gigasoft.ProEssentials.Enums;
using Gigasoft.ProEssentials;
using DORLATIX.Security;
using DORLATIX.Suite;
using DORLATIX.Maps;
using MouseButtons = System.Windows.Forms.MouseButtons;
using FontStyle = System.Drawing.FontStyle;
using DevExpress.XtraBars;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;
using Gigasoft.ProEssentials.EventArg;
using System.Resources;
using System.Globalization;

namespace DORLATIX.Controls.Managers.Graph
{
   public partial class GraphManager: INotifyPropertyChanged, IDisposable  
   {
        
        /// <summary>
        /// Gets or sets a value indicating whether to display the maximum values.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [display maximum values]; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayMaxValues
        {
            get { return _DisplayMaxValues; }
            set
            {
                // Nothing runs unless the value changes, so setting the same value again does not
                // rebuild the annotation tables or repaint.
                if (value != _DisplayMaxValues)
                {
                    // The field is written first because UpdateDisplayNothing and
                    // BuildTableAnnotations read the flag through this property and must see the
                    // new value.
                    _DisplayMaxValues = value;
                    itemDisplayMaxValues.Checked = value;
                    UpdateDisplayNothing();
                    BuildTableAnnotations();
                    this.Graph.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to display conditions.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [display conditions]; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayConditions
        {
            get { return _DisplayConditions; }
            set
            {
                // Uses the same guarded sequence as DisplayMaxValues: store the field, sync the
                // menu check, refresh the all-off state, rebuild the tables, repaint.
                if (_DisplayConditions != value)
                {
                    _DisplayConditions = value;
                    itemDisplayConditions.Checked = value;
                    UpdateDisplayNothing();
                    BuildTableAnnotations();
                    this.Graph.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to display the name of the run.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [display the name of the run]; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayRunName
        {
            get { return _DisplayRunName; }
            set
            {
                // Same guarded sequence as the other annotation flags.
                if (value != _DisplayRunName)
                {
                    _DisplayRunName = value;
                    itemDisplayRunName.Checked = value;
                    UpdateDisplayNothing();
                    BuildTableAnnotations();
                    this.Graph.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to display the description.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [display the description]; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayTitle
        {
            get { return _DisplayTitle; }
            set
            {
                // Same guarded sequence as the other annotation flags.
                if (value != _DisplayTitle)
                {
                    _DisplayTitle = value;
                    itemDisplayTitle.Checked = value;
                    UpdateDisplayNothing();
                    BuildTableAnnotations();
                    this.Graph.Invalidate();
                }
            }
        }
        /// <summary>
        /// Turns off all the annotation display items.
        /// </summary>
        public void DisplayNothing()
        {
            // Each setter only acts when its flag actually changes. Flags that are already false
            // cost nothing, and each one that flips rebuilds the annotations once, so a single
            // call can rebuild up to seven times.
            DisplayAuc = false;
            DisplayMaxValues = false;
            DisplayMinValues = false;
            DisplayAvgValues = false;
            DisplayConditions = false;
            DisplayRunName = false;
            DisplayTitle = false;
        }

        private bool UpdateDisplayNothing()
        {
            // True only when all seven annotation flags are off.
            bool result = false;
            result = !DisplayMaxValues && !DisplayConditions && !DisplayRunName && !DisplayTitle && !DisplayAuc && !DisplayMinValues && !DisplayAvgValues;
            // The nullable last state makes the first call write the check mark unconditionally;
            // after that the menu item is touched only when the all-off state flips.
            if (!_lastDisplayNothingState.HasValue || _lastDisplayNothingState.Value != result)
            {
                _lastDisplayNothingState = result;
                itemDisplayNothing.Checked = result;
            }
            return result;
        }


        public int SmoothingLevelMemory { get; set; }

        /// <summary>
        /// Fired when the controller would like for us to open the graph options.
        /// </summary>
        public event EventHandler OpenGraphOptionsRequest;
        /// <summary>
        /// Both arguments default to null, so callers can raise the event with no arguments.
        /// Without subscribers nothing happens.
        /// </summary>
        private void OnOpenGraphOptionsRequest(object sender = null, EventArgs args = null)
        {
            if (OpenGraphOptionsRequest != null)
            {
                OpenGraphOptionsRequest(sender, args);
            }
        }
        /// <summary>
        /// Track when the annotations get moved.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Gigasoft.ProEssentials.EventArg.TAMovedEventArgs"/> instance containing the event data.</param>
        private void graph_PeTAMoved(object sender, TAMovedEventArgs e)
        {
            // A table move is recorded only when the click hit a hot spot; other moves leave the
            // stored ratios unchanged.
            if (Graph.ClickedHotSpot)
                storeAnnotationRatio(e.tableIndex);
        }

        /// <summary>
        /// stores a relative scale between 0 and 1 which we'll use later when building the tables.
        /// when the user chooses show tables.
        /// </summary>
        /// <param name="tableIndex"></param>

        private void storeAnnotationRatio(int tableIndex)
        {
            // Selects the table and the axis that the following rectangle queries read, so the
            // table index doubles as the axis index here.
            Graph.PeAnnotation.Table.Working = tableIndex;
            Graph.PeGrid.WorkingAxis = tableIndex;
            Rectangle tableBox = Graph.PeAnnotation.Table.GetRectTA();
            // The position is stored as a fraction of the axis area rather than in pixels.
            // Example: table left 300, axis X 100, axis width 800 gives (300 - 100) / 800 = 0.25.
            // A table outside the axis area gives a value below 0 or above 1.
            float x = (float)(tableBox.Left - Graph.PeFunction.GetRectAxis().X) / Graph.PeFunction.GetRectAxis().Width;
            float y = (float)(tableBox.Top - Graph.PeFunction.GetRectAxis().Y) / Graph.PeFunction.GetRectAxis().Height;
            InfoBoxLocationRatios[tableIndex].X = x;
            InfoBoxLocationRatios[tableIndex].Y = y;
        }
        
        /// <summary>
        /// Removes the x-axis marker when the edit area is painted.
        /// </summary>
        private void itemEditModeContextData_Paint(object sender, PaintEventArgs e)
        {
            // Runs on every paint of the edit area, so the x-axis marker is removed each time it
            // redraws.
            Graph.RemoveXaxisMarker();
        }

        /// <summary>
        /// Graph_s the key down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void Graph_KeyDown(object sender, KeyEventArgs e)
        {
            // In ContextData mode both Delete and Return apply the pending action, but only after
            // an edit area has been defined.
            if (Graph.EditModeType == eEditMode.ContextData)
            {
                if (Graph.ActionData.EditAreaDefined)
                {
                    if ((e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Return))
                    {
                        PerformEditModeAction(Graph.ActionData);
                    }
                }
            }

            // In TrimOffsets mode only Return applies the action; Delete does nothing.
            if (Graph.EditModeType == eEditMode.TrimOffsets)
            {
                if (Graph.ActionData.EditAreaDefined)
                {
                    if ((e.KeyCode == Keys.Return))
                    {
                        PerformEditModeAction(Graph.ActionData);
                    }
                }
            }


            // F1 asks for the trim help topic, and only in ContextData mode.
            if (Graph.EditModeType == eEditMode.ContextData)
            {
                if (e.KeyCode == Keys.F1)
                {
                    HelpRequest(new UserHelpRequestEventArgs(eHelpType.Trim));
                }
            }

            
            // Escape drops the current edit state in either edit mode. It is a separate key from
            // the action keys, so it never combines with an action on the same press.
            if ((Graph.EditModeType == eEditMode.ContextData) ||
                (Graph.EditModeType == eEditMode.TrimOffsets))
            {
                if (e.KeyCode == Keys.Escape)
                {
                    Graph.ResetEditModeState();
                }
            }
        }

        /// <summary>
        /// Moves the graph cursor or the second edit marker according to the pressed keys.
        /// </summary>
        /// <param name="keys">The pressed keys.</param>
        /// <returns><c>true</c> if the keys were handled; otherwise, <c>false</c>.</returns>
        public bool Graph_MoveGraphCursorViaKeyboard(Keys keys)
        {
            // Plain arrows move one manual x-axis tick, Shift snaps to ticks, and Ctrl moves a
            // tenth of a tick. Bounds come from the first axis's X range. With a tick of 0 the
            // rounding helpers return their input, so the snapping keys do not move anything.
            double stepSize = Graph.PeGrid.Configure.ManualXAxisTick;
            int nbrDecimalPlaces = NbrDecimalPlaces(stepSize);
            bool handled = false;

            // In any other edit mode no key is handled and the method returns false.
            if ((Graph.EditModeType == eEditMode.Normal) ||
                (Graph.EditModeType == eEditMode.TrimOffsets))
            {

                // RIGHT ARROW
                if (keys == Keys.Right && Graph.CursorPosition + stepSize <= Graph.AxisBounds[0].MaxX)
                {
                    // In Normal mode the cursor moves by exactly one tick, with no snapping, and
                    // is redrawn.
                    handled = true;
                    if (Graph.EditModeType == eEditMode.Normal)
                    {
                        Graph.CursorPosition += stepSize;
                        Graph.CustomGraphDrawCursor();
                        return handled;
                    }

                    // In TrimOffsets the arrows move the second marker, and only once the first
                    // marker is set. Before that, handled is already true, so the key is treated as
                    // handled even though nothing moves.
                    if (Graph.EditModeType == eEditMode.TrimOffsets)
                    {
                        if (Graph.EditState.State == eEditState.FirstMarkerIsSet)
                        {
                            Graph.MoveShiftModeSecondMarker(eCursorShiftDirection.Right, stepSize);
                            return handled;
                        }
                    }

                }

                // LEFT ARROW
                if (keys == Keys.Left && Graph.CursorPosition - stepSize >= Graph.AxisBounds[0].MinX)
                {
                    // Mirror of the right-arrow case, with the lower bound checked against MinX.
                    handled = true;
                    if (Graph.EditModeType == eEditMode.Normal)
                    {
                        Graph.CursorPosition -= stepSize;
                        Graph.CustomGraphDrawCursor();
                        return handled;
                    }

                    if (Graph.EditModeType == eEditMode.TrimOffsets)
                    {
                        if (Graph.EditState.State == eEditState.FirstMarkerIsSet)
                        {
                            Graph.MoveShiftModeSecondMarker(eCursorShiftDirection.Left, stepSize);
                            return handled;
                        }
                    }

                }

                // FAST RIGHT ARROW
                if (keys == (Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift) && Graph.CursorPosition + stepSize <= Graph.AxisBounds[0].MaxX)
                {
                    // This flag combination has the same value as Keys.Right | Keys.Shift, so the
                    // branch handles Shift+Right.
                    handled = true;
                    if (Graph.EditModeType == eEditMode.Normal)
                    {
                        // Values are compared after rounding to the tick's decimal places, to
                        // absorb floating-point noise. A cursor already on a tick moves one full
                        // tick; otherwise it snaps up to the next tick. Example with tick 0.5: 1.2
                        // goes to 1.5, and the next press goes from 1.5 to 2.0.
                        if (Math.Round(Graph.CursorPosition, nbrDecimalPlaces) == Math.Round(RoundUpToNearest(Graph.CursorPosition, stepSize), nbrDecimalPlaces))
                        {
                            Graph.CursorPosition = Math.Round(Graph.CursorPosition + stepSize, nbrDecimalPlaces);
                        }
                        else
                        {
                            Graph.CursorPosition = RoundUpToNearest(Graph.CursorPosition, stepSize);
                        }

                        Graph.CustomGraphDrawCursor();
                        return handled;
                    }

                    if (Graph.EditModeType == eEditMode.TrimOffsets)
                    {
                        if (Graph.EditState.State == eEditState.FirstMarkerIsSet)
                        {
                            // Same snap-or-step rule as the cursor, applied to the second marker's
                            // time, which SetShiftModeSecondMarker places absolutely instead of
                            // moving it by an offset.
                            if (Math.Round(Graph.EditState.SecondMarkerTime, nbrDecimalPlaces) == Math.Round(RoundUpToNearest(Graph.EditState.SecondMarkerTime, stepSize), nbrDecimalPlaces))
                            {
                                Graph.SetShiftModeSecondMarker(eCursorShiftDirection.Right, Math.Round(Graph.EditState.SecondMarkerTime + (stepSize), nbrDecimalPlaces));
                            }
                            else
                            {
                                Graph.SetShiftModeSecondMarker(eCursorShiftDirection.Right, RoundUpToNearest(Graph.EditState.SecondMarkerTime, stepSize));
                            }
                            return handled;
                        }
                    }
                }

                // FAST LEFT ARROW
                if (keys == (Keys.LButton | Keys.MButton | Keys.Space | Keys.Shift) && Graph.CursorPosition - stepSize >= Graph.AxisBounds[0].MinX)
                {
                    // This combination has the same value as Keys.Left | Keys.Shift, so the branch
                    // handles Shift+Left.
                    handled = true;
                    if (Graph.EditModeType == eEditMode.Normal)
                    {
                        // A cursor on a tick steps down one tick; otherwise it snaps down to the
                        // tick below. Example with tick 0.5: 1.2 goes to 1.0, then 1.0 goes to
                        // 0.5.
                        if (Math.Round(Graph.CursorPosition, nbrDecimalPlaces) == Math.Round(RoundDownToNearest(Graph.CursorPosition, stepSize), nbrDecimalPlaces))
                        {
                            Graph.CursorPosition = Math.Round(Graph.CursorPosition - stepSize, nbrDecimalPlaces);
                        }
                        else
                        {
                            Graph.CursorPosition = RoundDownToNearest(Graph.CursorPosition, stepSize);
                        }
                        Graph.CustomGraphDrawCursor();
                        return handled;
                    }

                    if (Graph.EditModeType == eEditMode.TrimOffsets)
                    {
                        if (Graph.EditState.State == eEditState.FirstMarkerIsSet)
                        {
                            // Snap-or-step rule for the second marker when moving left, mirroring
                            // the cursor case.
                            if (Math.Round(Graph.EditState.SecondMarkerTime, nbrDecimalPlaces) == Math.Round(RoundDownToNearest(Graph.EditState.SecondMarkerTime, stepSize), nbrDecimalPlaces))
                            {
                                Graph.SetShiftModeSecondMarker(eCursorShiftDirection.Left, Math.Round(Graph.EditState.SecondMarkerTime - stepSize, nbrDecimalPlaces));
                            }
                            else
                            {
                                Graph.SetShiftModeSecondMarker(eCursorShiftDirection.Left, RoundDownToNearest(Graph.EditState.SecondMarkerTime, stepSize));
                            }
                            return handled;
                        }
                    }
                }

                // FASTER RIGHT ARROW
                if (keys == (Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Control) && Graph.CursorPosition + (stepSize / 10) <= Graph.AxisBounds[0].MaxX)
                {
                    // This combination has the same value as Keys.Right | Keys.Control, so
                    // Ctrl+Right moves a tenth of a tick without snapping. The range check uses
                    // CursorPosition in both modes, even when the marker is the thing that moves.
                    handled = true;
                    if (Graph.EditModeType == eEditMode.Normal)
                    {
                        Graph.CursorPosition = Graph.CursorPosition + (stepSize / 10);
                        Graph.CustomGraphDrawCursor();
                        return handled;
                    }

                    // This branch has no early return. The later key checks cannot match, so the
                    // call ends at the final return with handled true.
                    if (Graph.EditModeType == eEditMode.TrimOffsets)
                    {
                        if (Graph.EditState.State == eEditState.FirstMarkerIsSet)
                        {
                            Graph.MoveShiftModeSecondMarker(eCursorShiftDirection.Right, stepSize / 10);
                        }
                    }

                }

                // FASTER LEFT ARROW
                if (keys == (Keys.LButton | Keys.MButton | Keys.Space | Keys.Control) && Graph.CursorPosition - (stepSize / 10) >= Graph.AxisBounds[0].MinX)
                {
                    // Ctrl+Left: a tenth-of-a-tick step to the left, following the same rules as
                    // Ctrl+Right.
                    handled = true;
                    if (Graph.EditModeType == eEditMode.Normal)
                    {
                        Graph.CursorPosition -= (stepSize / 10);
                        Graph.CustomGraphDrawCursor();
                        return handled;
                    }

                    if (Graph.EditModeType == eEditMode.TrimOffsets)
                    {
                        if (Graph.EditState.State == eEditState.FirstMarkerIsSet)
                        {
                            Graph.MoveShiftModeSecondMarker(eCursorShiftDirection.Left, stepSize / 10);
                        }
                    }

                }
            }

            // Reached when no key matched, when the move would leave the axis range, or in the
            // TrimOffsets cases that have no early return.
            return handled;

        }

        /// <summary>
        /// Round Up the passed number to the nearest number specified.
        /// FYI:useful for graphs when you want to place the mouse on a tickmark.
        /// for example: to round to the nearest 100, pass 290, and 100, it rounds it to 300.
        /// </summary>
        /// <param name="passednumber"></param>
        /// <param name="roundto"></param>
        /// <returns></returns>
        public static double RoundUpToNearest(double passednumber, double roundto)
        {
            // A zero step would divide by zero, so the input is returned unchanged.
            if (roundto == 0)
            {
                return passednumber;
            }
            else
            {
                // The final rounding removes floating-point noise. Example: 1.23 with step 0.5
                // gives 1.23 / 0.5 = 2.46, ceiling 3, times 0.5 is 1.5, rounded to one decimal
                // place gives 1.5.
                return Math.Round(Math.Ceiling(passednumber / roundto) * roundto, NbrDecimalPlaces(roundto));
            }
        }

        /// <summary>
        ///   Round Down the passed number to the nearest number specified.
        ///   FYI: useful for graphs when you want to place the mouse on a tickmark.
        ///   for example: to round to the nearest 100, pass 290, and 100, it rounds it to 200.
        ///   also: note by default the Math.Round just does plain old rounding.
        /// </summary>
        /// <param name = "passednumber" > < / param >
        /// <param name = "roundto" > < /param >
        /// <returns>
        /// </returns>
        public static double RoundDownToNearest(double passednumber, double roundto)
        {
            // A zero step returns the input unchanged instead of dividing by zero.
            if (roundto == 0)
            {
                return passednumber;
            }
            else
            {
                // Example: 1.23 with step 0.5 gives 2.46, floor 2, times 0.5 is 1.0 at one decimal
                // place.
                return Math.Round(Math.Floor(passednumber / roundto) * roundto, NbrDecimalPlaces(roundto));
            }
        }

        /// <summary>
        /// Returns Number of decimal places in a number.
        /// if it is a Whole Number (Like 5) 0 is returned.
        /// if a decimal number (1.234) 3 is returned.
        /// </summary>
        /// <param name="nbr"></param>
        /// <returns></returns>
        private static int NbrDecimalPlaces(double nbr)
        {
            // Counts the characters after the point in the invariant-culture text, so the result
            // does not depend on the user's decimal separator. Example: "0.25" has length 4 and
            // the point at index 1, giving 4 - 1 - 1 = 2. A value printed in exponent form without
            // a point, such as 1E-05, gives 0.
            if (nbr.ToString(CultureInfo.InvariantCulture).IndexOf('.') != -1)
            {
                return nbr.ToString(CultureInfo.InvariantCulture).Length - nbr.ToString(CultureInfo.InvariantCulture).IndexOf('.') - 1;
            }
            else
            {
                return 0;
            }
        }

        private void Graph_MinMaxChanged(DORLATIX.Controls.Graph.AxisBounds bounds, int axis)
        {
            // Only the axis index is recorded; the new bounds are not used here, and the tables
            // are rebuilt against them.
            axisIndex = axis;
            BuildTableAnnotations();
        }

        public bool DisplayLocalMaxValues
        {
            get { return _DisplayLocalMaxValues; }
            set
            {
                // Unlike the other flags there is no change check, so every assignment puts the
                // channels back on the graph and rebuilds the tables.
                _DisplayLocalMaxValues = value;
                PutChannelsOnGraph();
                BuildTableAnnotations();
                this.Graph.Invalidate();
            }
        }
        private void itemDisplayNothing_Click(object sender, EventArgs e)
        {
            // Each setter acts only if its flag changes, and the all-off menu check is set by
            // UpdateDisplayNothing inside them, not here.
            DisplayRunName = false;
            DisplayAuc = false;
            DisplayConditions = false;
            DisplayMaxValues = false;
            DisplayMinValues = false;
            DisplayAvgValues = false;
            DisplayTitle = false;
        }
        public void itemDisplayAreaUnderCurve_Click(object sender, EventArgs e)
        {
            // Each menu item toggles its flag through the property, so the check mark, the all-off
            // state and the tables update as well.
            DisplayAuc = !DisplayAuc;
        }
        private void itemDisplayRunName_Click(object sender, EventArgs e)
        {
            DisplayRunName = !DisplayRunName;
        }
        private void itemDisplayTitle_Click(object sender, EventArgs e)
        {
            DisplayTitle = !DisplayTitle;
        }
        private void itemDisplayMaxValues_Click(object sender, EventArgs e)
        {
            DisplayMaxValues = !DisplayMaxValues;
        }
        private void itemDisplayMinValues_Click(object sender, EventArgs e)
        {
            DisplayMinValues = !DisplayMinValues;
        }
        private void itemDisplayAvgValues_Click(object sender, EventArgs e)
        {
            DisplayAvgValues = !DisplayAvgValues;
        }
        private void itemDisplayConditions_Click(object sender, EventArgs e)
        {
            DisplayConditions = !DisplayConditions;
        }

        
        /// <summary>
        /// A change in correction factor is shown only through the main title.
        /// </summary>
        private void OnCorrectionFactorChanged()
        {
            SetMainTitleText();
        }

        public void SetMainTitleText()
        {
            // Live mode shows no title. Other modes show a fixed prefix, the localized
            // correction-factor label and value, and the smoothing level.
            if (ChannelDisplayMode == GraphChannelMode.ModeLive)
            {
                Graph.PeString.MainTitle = "";
            }
            else
            {
                Graph.PeString.MainTitle = "|Brirolio Research|" + "CF".Localize() + ": " + ChannelCalculatorManager.GetCorrectionFactorString() + " " + "Smoothing".Localize() + ": " + smoothing.ToString();
                // The text colour is only set in the non-live branch.
                Graph.PeColor.Text = Color.Black;
            }
            // The reset image is rebuilt after every title change, including when the title is
            // cleared.
            Graph.PeFunction.ReinitializeResetImage();
        }

        private void GraphXAxisLabelClick(object sender, XAxisLabelEventArgs e)
        {
            // Label clicks are recorded only in Normal mode, so they are ignored during edits.
            if (Graph.EditModeType == eEditMode.Normal)
            {
                touchedXLabel = true;
            }
        }
        private void GraphYAxisLabelClick(object sender, YAxisLabelEventArgs e)
        {
            if (Graph.EditModeType == eEditMode.Normal)
            {
                touchedYLabel = true;

                // The axis index (0 to 2) and the side select one of six Y slots: left is the
                // odd-numbered slot, right the even one. Any other index leaves ButtonClicked as
                // it was, and the menu is still filled and shown for that slot.
                if (e.AxisIndex == 0 && e.Right == false)
                {
                    ButtonClicked = WhichButtonClicked.Y1ButtonClicked;
                }
                else
                    if (e.AxisIndex == 0 && e.Right)
                {
                    ButtonClicked = WhichButtonClicked.Y2ButtonClicked;
                }
                else
                        if (e.AxisIndex == 1 && e.Right == false)
                {
                    ButtonClicked = WhichButtonClicked.Y3ButtonClicked;
                }
                else
                            if (e.AxisIndex == 1 && e.Right)
                {
                    ButtonClicked = WhichButtonClicked.Y4ButtonClicked;
                }
                else
                                if (e.AxisIndex == 2 && e.Right == false)
                {
                    ButtonClicked = WhichButtonClicked.Y5ButtonClicked;
                }
                else
                                    if (e.AxisIndex == 2 && e.Right)
                {
                    ButtonClicked = WhichButtonClicked.Y6ButtonClicked;
                }

                // The menu is filled before it is shown, so it reflects the slot just clicked.
                PopulateContextMenu();
                PopupMenuChannels.ShowPopup(Control.MousePosition);
            }
        }

        private void PopulateContextMenu()
        {
            // EndUpdate sits in finally so the menu leaves update mode even if Populate throws.
            PopupMenuChannels.BeginUpdate();
            try
            {
                ChannelID currentID = null;
                if (ButtonClicked == WhichButtonClicked.XButtonClicked)
                {
                    currentID = XChannelID;
                }
                else if (ButtonClicked >= WhichButtonClicked.Y1ButtonClicked &&
                         ButtonClicked <= WhichButtonClicked.Y6ButtonClicked)
                {
                    // This relies on Y1 through Y6 being consecutive enum values, so the
                    // difference gives 0 to 5. Example: Y3 minus Y1 indexes YChannelIDs[2].
                    currentID = YChannelIDs[ButtonClicked - WhichButtonClicked.Y1ButtonClicked];
                }

                if (ChannelDisplayMode == GraphChannelMode.ModeLive)
                {
                    contextMenuManager.Populate(ChannelMode.Live, currentID);
                }
                else
                {
                    contextMenuManager.Populate(ChannelMode.Analysis, currentID);
                }

                // Appends a check item after the channel list, starting a new group: "Time" for
                // the X slot and "None" for a Y slot. It is checked when the slot has no channel,
                // and picking it sends the item through the normal selection path.
                if (ButtonClicked == WhichButtonClicked.XButtonClicked)
                {
                    var noneEntry = new BarCheckItem(PopupMenuChannels.Manager, currentID == null);
                    noneEntry.Caption = "Time".Localize();
                    noneEntry.ItemClick += ContextMenuItemClicked;
                    var link = PopupMenuChannels.ItemLinks.Add(noneEntry);
                    link.BeginGroup = true;
                }
                else
                {
                    var noneEntry = new BarCheckItem(PopupMenuChannels.Manager, currentID == null);
                    noneEntry.Caption = "None".Localize();
                    noneEntry.ItemClick += ContextMenuItemClicked;
                    var link = PopupMenuChannels.ItemLinks.Add(noneEntry);
                    link.BeginGroup = true;
                }
            }
            finally
            {
                PopupMenuChannels.EndUpdate();
            }
        }

        /// <summary>
        /// Clears the axes.
        /// </summary>
        public void ClearAxes()
        {
            // All six Y slots and the X slot are emptied before the labels are reset.
            YChannelIDs[0] = null;
            YChannelIDs[1] = null;
            YChannelIDs[2] = null;
            YChannelIDs[3] = null;
            YChannelIDs[4] = null;
            YChannelIDs[5] = null;
            XChannelID = null;

            // Each working axis holds a left and a right Y label, so the three axes cover the six
            // Y slots. WorkingAxis is left at 2 afterwards.
            Graph.PeGrid.WorkingAxis = 0;
            Graph.PeString.YAxisLabel = "None".Localize();
            Graph.PeString.RYAxisLabel = "None".Localize();

            Graph.PeGrid.WorkingAxis = 1;
            Graph.PeString.YAxisLabel = "None".Localize();
            Graph.PeString.RYAxisLabel = "None".Localize();

            Graph.PeGrid.WorkingAxis = 2;
            Graph.PeString.YAxisLabel = "None".Localize();
            Graph.PeString.RYAxisLabel = "None".Localize();

            // An empty X slot is labelled as time, matching the extra entry in the X context menu.
            Graph.PeString.XAxisLabel = "Time".Localize();

            // The reference line is added before the channels are placed on the cleared axes.
            AddAfrReferenceLine();
            PutChannelsOnGraph();
        }

        private void GraphChannelChanged()
        {
            // The delegate is copied to a local so the null check and the call use the same
            // reference.
            GraphChannelChanged handler = OnGraphChannelChanged;
            if (handler != null) handler();
        }

        private void ContextMenuItemClicked(object sender, ItemClickEventArgs e)
        {
            // Only the clicked menu item is passed on; both channel arguments are null.
            this.ContextMenuManager_ChannelSelected(this, new ChannelSelectedEventArgs(null, null, e.Item ));
        }

        private int GetWorkingAxisFromAxisIndex(int index) // 0,1,2,3,4,5 is passed to this.
        {
            int workingAxis = 0;
            int wrappedIndex = 0;
            // Maps a slot index to its axis in pairs: 0 and 1 map to 0, 2 and 3 to 1, 4 and 5 to
            // 2. Indexes of 6 and above wrap (7 gives 1, so 0), and a negative index keeps its
            // sign under % and falls through to 0.
            wrappedIndex = index % 6;
            if (wrappedIndex >= 2 && wrappedIndex < 4)
            {
                workingAxis = 1;
            }
            else if (wrappedIndex >= 4 && wrappedIndex < 6)
            {
                workingAxis = 2;
            }
            else
            {
                workingAxis = 0;
            }
            return workingAxis;
        }

    }
}
