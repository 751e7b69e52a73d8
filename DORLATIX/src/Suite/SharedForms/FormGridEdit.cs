/*
 * Lets the user view and edit the breakpoints of one grid axis, picked from the X and Y axis
 * channels the caller assigns, shown as a single row of cells in a DevXGrid. Picking a channel in
 * the combo box runs comboBoxEditChannel_SelectedIndexChanged. That handler loads the axis through
 * fillAxes and fills the auto-axis From, To and Increment boxes from the channel's recorded
 * samples. The column count can be typed in, or rebuilt by Generate from a From/To/Increment
 * range. Apply copies the grid into Headers, requires the values to be wholly ascending or wholly
 * descending, and stores them with AxisTemplateManager.SetGridAxis. Channel lookups go through
 * ActualSelectedChannel, which binds the selected channel to a loaded file index.
 */
using DORLATIX.Channels;
using DORLATIX.Controls.DevX.Grids;
using DORLATIX.Controls.Grids.Cells;
using DORLATIX.Files.AxisTemplate;
using DORLATIX.Localization;
using DORLATIX.Utils.deskmetrics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace DORLATIX.Suite.SharedForms
{
    public partial class FormGridEdit : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Backing field for SelectedChannel; fillAxes reads it directly rather than through the
        /// property.
        /// </summary>
        ChannelID selectedChannel;
        /// <summary>
        /// Column count that the CellCount setter mirrors into the grid; the default of 10 matches
        /// the initial Headers and the designer's ColumnCount.
        /// </summary>
        int cellCount = 10;
        /// <summary>
        /// Axis channels set by the caller before the form is shown; FormGridEdit_Shown lists the X
        /// and Y names in the combo box, X first.
        /// </summary>
        public ChannelID XAxisChannelID;
        public ChannelID YAxisChannelID;
        public ChannelID ZAxisChannelID;
        /// <summary>
        /// Fallback axis values that fillAxes uses when AxisTemplateManager holds no axis for the
        /// selected channel.
        /// </summary>
        public float[] XAxisVals;
        public float[] YAxisVals;

        /// <summary>
        /// Axis values indexed as [column, 0], one entry per column of the single row; Apply
        /// refreshes it from the grid and Generate replaces it.
        /// </summary>
        public float[,] Headers = new float[,] { { 1 }, { 2 }, { 3 }, { 4 }, { 5 }, { 6 }, { 7 }, { 8 }, { 9 }, { 10 } };
        /// <summary>
        /// Context-menu entry, created anew each time Grid_CustomizeContextMenu runs.
        /// </summary>
        private MenuItem horizontalInterpolateItem;


        public FormGridEdit()
        {
            // Localization runs after InitializeComponent so the designer's controls exist when
            // their texts are replaced.
            InitializeComponent();
            LocalizeComponent();
            // The combo is made non-editable so only the listed channel names can be chosen.
            comboBoxEditChannel.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // The handler is attached before RegenerateContextMenu is called so the menu it builds
            // can receive the horizontal interpolate item.
            this.gridView1.CustomizeContextMenu += new CustomizeContextMenuEventHandler(Grid_CustomizeContextMenu);
            this.gridView1.RegenerateContextMenu();
        }

        /// <summary>
        /// The getter is private: callers can assign the channel to edit, but only this form reads
        /// it back.
        /// </summary>
        public ChannelID SelectedChannel
        {
            private get { return selectedChannel; }
            set { selectedChannel = value; }
        }

        /// <summary>
        /// Builds a copy of SelectedChannel bound to a file index so ChannelManager can look up
        /// sample data. It returns null when no channel is selected or no file index is found. It
        /// is recomputed on every read, so each use repeats the file-index lookup.
        /// </summary>
        private ChannelID ActualSelectedChannel
        {
            get
            {
                ChannelID ret = null;
                if (SelectedChannel != null)
                {
                    // byte.MaxValue is the "no file selected" result; in that case the first used
                    // file index is taken, e.g. used indexes [3, 5] give 3.
                    byte selectedFileIndexFound = ChannelManager.GetFirstSelectedFileIndex();
                    if (selectedFileIndexFound == byte.MaxValue)
                    {
                        System.Collections.Generic.List<byte> usedIndexes = ChannelManager.GetUsedFileIndexes();
                        if (usedIndexes.Count > 0)
                        {
                            selectedFileIndexFound = usedIndexes[0];
                        }
                    }

                    // If the index is still byte.MaxValue, no file is loaded at all and null is
                    // returned.
                    if (selectedFileIndexFound != byte.MaxValue)
                    {
                        ret = new ChannelID(SelectedChannel) { FileIndex = selectedFileIndexFound };
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Setting CellCount relabels the grid's X headers as 1..n and sets the column count, e.g.
        /// 4 gives XValues {1, 2, 3, 4}. Cell values are not written here.
        /// </summary>
        public int CellCount
        {
            get { return cellCount; }
            set
            {
                cellCount = value;
                // A negative count makes this array allocation throw; colCountApplyValue catches
                // that case.
                float[] headers = new float[cellCount];
                for (int i = 0; i < cellCount; i++)
                {
                    headers[i] = i + 1;
                }

                this.gridView1.XValues = headers;
                this.gridView1.ColumnCount = cellCount;
            }
        }

        private void LocalizeComponent()
        {
            this.Autolocalize();
            this.Autosize();
        }

        /// <summary>
        /// Reads the column count typed in textEditColCount and applies it to the grid. The editor
        /// mask limits input to 1 to 999, but the text can still fail to convert, for example when
        /// it is empty.
        /// </summary>
        private void colCountApplyValue()
        {
            try
            {
                if (textEditColCount.Text != "" || textEditColCount.Text != "-"
                    || textEditColCount.Text != "." || textEditColCount.Text != ",")
                {
                    // Convert.ToInt32 throws on empty or non-numeric text; the catch below selects
                    // the text so the user can retype it.
                    this.CellCount = Convert.ToInt32(textEditColCount.Text);
                    this.gridView1.ColumnCount = this.CellCount;
                }
            }
            catch
            {
                textEditColCount.SelectAll();
            }
        }

        private void colCountApplyButton_Click(object sender, EventArgs e)
        {
            colCountApplyValue();
        }

        /// <summary>
        /// Loads the axis for selectedChannel into the grid, in order of preference. First comes
        /// the axis stored by AxisTemplateManager, then XAxisVals or YAxisVals depending on which
        /// axis channel is selected. Failing both, it uses ten cells holding 0 to 9. Any exception
        /// is swallowed, leaving the grid as it was at that point.
        /// </summary>
        private void fillAxes()
        {
            try
            {
                float[] selectedAxis = AxisTemplateManager.GetGridAxis(selectedChannel);

                if (selectedAxis == null)
                {
                    // X is checked first, so if the same channel is assigned to both axes,
                    // XAxisVals is used.
                    if (selectedChannel == XAxisChannelID)
                    {
                        selectedAxis = XAxisVals;
                    }
                    else if (selectedChannel == YAxisChannelID)
                    {
                        selectedAxis = YAxisVals;
                    }

                    if (selectedAxis == null)
                    {
                        // Default path: ten columns whose values are 0 to 9, while the CellCount
                        // setter labels their headers 1 to 10.
                        this.CellCount = 10;

                        this.Headers = new float[this.CellCount, 1];

                        this.textEditColCount.EditValue = 10;

                        for (int n = 0; n < CellCount; n++)
                        {
                            this.Headers[n, 0] = n;
                        }

                        this.gridView1.Values = this.Headers;
                    }
                    else
                    {
                        // The caller's array sets the column count, then each value is written
                        // cell by cell at row 0.
                        this.CellCount = selectedAxis.Length;

                        for (int i = 0; i < this.gridView1.ColumnCount; i++)
                        {
                            this.gridView1.SetCellValue(i, 0, selectedAxis[i], true);
                        }

                    }
                }
                else
                {
                    // Stored axis: the count box, Headers and grid values all take the stored
                    // length, e.g. a five-point axis yields a 5x1 Headers array.
                    this.CellCount = selectedAxis.Length;

                    this.textEditColCount.EditValue = this.CellCount;
                    this.Headers = new float[this.CellCount, 1];

                    for (int i = 0; i < CellCount; i++)
                    {
                        Headers[i, 0] = selectedAxis[i];
                    }

                    this.gridView1.Values = this.Headers;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Fills the channel combo once the form is visible and preselects the entry matching
        /// SelectedChannel. Setting SelectedIndex raises comboBoxEditChannel_SelectedIndexChanged,
        /// which loads the axis and the auto-axis fields. When nothing matches, the combo keeps the
        /// localized "Choose" text and the grid keeps its designer values.
        /// </summary>
        private void FormGridEdit_Shown(object sender, EventArgs e)
        {

            this.gridView1.ResumePainting(true);
            this.comboBoxEditChannel.EditValue = "Choose".Localize();

            try
            {
                string selectedChannelName = string.Empty;

                if (this.XAxisChannelID != null)
                {
                    // X is added before Y, which is what makes index 0 mean X in
                    // comboBoxEditChannel_SelectedIndexChanged whenever X is assigned.
                    this.comboBoxEditChannel.Properties.Items.Add(ChannelManager.FindChannelName(this.XAxisChannelID));
                    if (this.SelectedChannel != null)
                    {
                        if (this.SelectedChannel == this.XAxisChannelID)
                        {
                            this.comboBoxEditChannel.SelectedIndex = 0;
                            selectedChannelName = ChannelManager.FindChannelName(this.XAxisChannelID);
                        }
                    }
                }

                if (this.YAxisChannelID != null)
                {
                    this.comboBoxEditChannel.Properties.Items.Add(ChannelManager.FindChannelName(this.YAxisChannelID));
                    if (this.SelectedChannel != null)
                    {
                        // Y is the last item added, so it sits at index 1 when X was also added and at 0 otherwise.
                        if (this.SelectedChannel == this.YAxisChannelID)
                        {
                            this.comboBoxEditChannel.SelectedIndex = this.comboBoxEditChannel.Properties.Items.Count - 1;
                            selectedChannelName = ChannelManager.FindChannelName(this.YAxisChannelID);
                        }
                    }
                }


                if (this.XAxisChannelID != null || this.YAxisChannelID != null)
                {
                    if (this.SelectedChannel != null)
                    {
                        // The grid's X caption shows the preselected channel's name; it is empty
                        // if SelectedChannel matched neither axis.
                        this.gridView1.XCaption = selectedChannelName;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Maps the combo index back to a channel in the order FormGridEdit_Shown adds items: index
        /// 0 is X when X is assigned, otherwise Y, and index 1 is Y. It then reloads the grid and
        /// refills From, To and Increment from the channel's samples.
        /// </summary>
        private void comboBoxEditChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comboBoxEditChannel.SelectedIndex == 0)
            {
                if (this.XAxisChannelID != null)
                {
                    this.SelectedChannel = this.XAxisChannelID;
                }
                else if(this.YAxisChannelID != null)
                {
                    this.SelectedChannel = this.YAxisChannelID;
                }
            }
            else if (this.comboBoxEditChannel.SelectedIndex == 1)
            {
                this.SelectedChannel = this.YAxisChannelID;
            }

            if (this.SelectedChannel != null)
            {
                this.fillAxes();
            }

            // These only overwrite From and To when the channel resolves to an available file
            // channel; otherwise the previous text stays.
            LoadMinAutoAxisValue();
            LoadMaxAutoAxisValue();

            if (this.ActualSelectedChannel != null && ActualSelectedChannel.IsAvailable())
            {
                // The default increment spans the sample range in 20 steps, e.g. min 0 and max
                // 7000 give 350. It is rounded to the channel precision unless that is -1.
                double increment = ((double)ChannelManager.GetChannelMaxSample(this.ActualSelectedChannel)
                    - (double)ChannelManager.GetChannelMinSample(this.ActualSelectedChannel)) / 20;

                if (ChannelManager.GetChannelPrecision(this.ActualSelectedChannel) != -1)
                {
                    increment = Math.Round(increment, ChannelManager.GetChannelPrecision(this.ActualSelectedChannel));
                }

                this.textEditAutoAxis_Increment.Text = increment.ToString(CultureInfo.CurrentCulture);
            }
        }

        private void ContextMenu_HorizontalInterpolate(Object sender, EventArgs e)
        {
            HorizontalInterpolateExtrapolateSelected();
        }

        /// <summary>
        /// Setting DialogResult closes the form when it is shown modally; nothing is saved here, so
        /// edits are kept only if Apply was pressed.
        /// </summary>
        private void simpleButtonClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        //Adds the horizontal interpolate/extrapolate option to the grid's context menu
        private void Grid_CustomizeContextMenu(object sender, CustomizeContextMenuEventArgs e)
        {
            // A "-" caption makes this menu item a separator line in WinForms menus.
            MenuItem divider = new MenuItem("-");
            e.Menu.MenuItems.Add(divider);

            // Clicking the item runs HorizontalInterpolateExtrapolateSelected through
            // ContextMenu_HorizontalInterpolate.
            this.horizontalInterpolateItem = new MenuItem("Horizontal Interpolate|Extrapolate".Localize(), new EventHandler(this.ContextMenu_HorizontalInterpolate));
            this.horizontalInterpolateItem.Tag = "INTERPOLATE_EXTRAPOLATE_HORIZONTAL";
            this.horizontalInterpolateItem.Name = "Interpolate_Extrapolate_Horizontal";
            e.Menu.MenuItems.Add(this.horizontalInterpolateItem);
        }

        /// <summary>
        /// Pairs with EndUpdate: painting is suspended and cell changes are batched while many
        /// cells are rewritten, so the grid is not redrawn after every cell.
        /// </summary>
        void BeginUpdate()
        {
            this.gridView1.SuspendPainting();
            this.gridView1.BeginChangingCellValues();
        }

        void EndUpdate(bool doUpdate)
        {
            this.gridView1.ResumePainting(doUpdate);
            this.gridView1.EndChangingCellValues(null);
        }

        /// <summary>
        /// For each grid row holding selected cells, fills the selected run linearly between its
        /// first and last valid values, weighted by the X header values. If an end cell is NaN, the
        /// nearest valid inner cell becomes the anchor. The end value is then extrapolated from
        /// that anchor following the shape of the row above. An error message followed by break
        /// stops all remaining rows, but EndUpdate still runs after the loop.
        /// </summary>
        private void HorizontalInterpolateExtrapolateSelected()
        {
            BrirolioMetrics.SendMessage("HorizontalInterpolateExtrapolate", "Horizontal Interpolate Extrapolate used.", "GridEdit");

            BeginUpdate();

            foreach (int rowIndex in gridView1.GetSelected().Cast<Cell>().Select(c => c.RowIndex).Distinct())
            {
                // This is a deferred LINQ query: Count, First and Last each re-enumerate the
                // grid's selection.
                var selectedCells = gridView1.GetSelected()
                                            .Cast<Cell>()
                                            .Where(c => c.RowIndex == rowIndex)
                                            .OrderBy(c => c.ColumnIndex)
                                            .Select(c => c.ColumnIndex);

                // At least three cells are needed so some cells lie between the two anchors; a
                // selection of one or two cells shows the error.
                if (selectedCells.Count() > 2)
                {
                    double YInterpolate = gridView1.GetCell(selectedCells.First(), rowIndex).Value;
                    double YExtrapolate = gridView1.GetCell(selectedCells.Last(), rowIndex).Value;

                    int start = selectedCells.First();
                    int end = selectedCells.Last();
                    bool needExtrapolate_Left = false;
                    bool needExtrapolate_Right = false;

                    // Left end is blank: scan rightwards for the first non-NaN cell and use it as
                    // the new start anchor.
                    if (double.IsNaN(YInterpolate))
                    {
                        needExtrapolate_Left = true;
                        for (int i = start + 1; i < end; i++)
                        {
                            YInterpolate = gridView1.GetCell(i, rowIndex).Value;
                            if (!double.IsNaN(YInterpolate))
                            {
                                start = i;
                                break;
                            }
                        }
                    }
                    // Right end is blank: scan leftwards, stopping before start, for the last
                    // non-NaN cell.
                    if (double.IsNaN(YExtrapolate))
                    {
                        needExtrapolate_Right = true;
                        for (int i = end - 1; i > start; i--)
                        {
                            YExtrapolate = gridView1.GetCell(i, rowIndex).Value;
                            if (!double.IsNaN(YExtrapolate))
                            {
                                end = i;
                                break;
                            }
                        }
                    }
                    // Fails when the scans found no two distinct valid cells, e.g. a selection
                    // that is all NaN except one cell.
                    if (end <= start || double.IsNaN(YInterpolate) || double.IsNaN(YExtrapolate))
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(this, "Interpolate Extrapolate Selection Error".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    }

                    if (needExtrapolate_Left || needExtrapolate_Right)
                    {
                        // Slope ratio: the change in this row between the anchors divided by the
                        // change in the row above over the same columns. For example, this row
                        // rising 10 while the row above rises 5 gives 2. A zero change above
                        // yields NaN or infinity, which is rejected.
                        double Hinterp_right = gridView1.GetCell(end, rowIndex).Value - gridView1.GetCell(start, rowIndex).Value;
                        double Vinterp_right = gridView1.GetCell(end, rowIndex - 1).Value - gridView1.GetCell(start, rowIndex - 1).Value;
                        double diff_right = Hinterp_right / Vinterp_right;
                        if (double.IsNaN(diff_right) || double.IsInfinity(diff_right))
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show(this, "Interpolate Extrapolate Selection Error".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        }
                        if (needExtrapolate_Left)
                        {
                            // Walks start back to the first selected column, subtracting the ratio
                            // times each step of the row above, so the extrapolated end follows
                            // that row's shape.
                            while (start > selectedCells.First())
                            {
                                YInterpolate -= diff_right * (gridView1.GetCell(start, rowIndex - 1).Value - gridView1.GetCell(start - 1, rowIndex - 1).Value);
                                start--;
                            }
                        }
                        if (needExtrapolate_Right)
                        {
                            // The same walk runs forwards to the last selected column, adding the
                            // scaled steps.
                            while (end < selectedCells.Last())
                            {
                                YExtrapolate += diff_right * (gridView1.GetCell(end + 1, rowIndex - 1).Value - gridView1.GetCell(end, rowIndex - 1).Value);
                                end++;
                            }
                        }

                    }

                    // Linear blend by X position: with end values 10 and 30 and a column halfway
                    // between the end columns' X values, percOfDifference is 0.5 and the cell
                    // becomes 20.
                    foreach (int colIndex in selectedCells)
                    {
                        // X positions are read from GetCell(..., 0) one column to the left of
                        // colIndex, the same column offset SetCellValue uses below.
                        double X = gridView1.GetCell(colIndex - 1, 0).Value;
                        double X_Interpolate = gridView1.GetCell(selectedCells.First() - 1, 0).Value;
                        double X_Extrapolate = gridView1.GetCell(selectedCells.Last() - 1, 0).Value;


                        double percOfDifference = (X - X_Interpolate) / (X_Extrapolate - X_Interpolate);
                        double finalValue = YInterpolate + ((YExtrapolate - YInterpolate) * percOfDifference);
                        ChannelInfo channelInfo;
                        if (this.ActualSelectedChannel != null && ActualSelectedChannel.IsAvailable() && ChannelManager.TryGetChannelInfo(this.ActualSelectedChannel, out channelInfo))
                        {
                            int precision = ChannelManager.GetChannelPrecision(this.ActualSelectedChannel);
                            if (precision != -1)
                            {
                                // Truncates toward zero rather than rounding, going through
                                // decimal: 12.3456 at precision 2 becomes 1234.56, then 1234, then
                                // 12.34.
                                finalValue = (double)(Math.Truncate((decimal)finalValue * (decimal)Math.Pow(10, precision)) / (decimal)Math.Pow(10, precision));
                            }
                        }
                        // Writes at column and row indexes one less than those passed to GetCell
                        // above.
                        gridView1.SetCellValue(colIndex - 1, rowIndex - 1, (float)finalValue, false);
                    }
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(this, "Interpolate Extrapolate Selection Error".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            // Resumes painting with a redraw and closes the batched cell changes before the form
            // repaints.
            EndUpdate(true);
            this.Refresh();
        }

        /// <summary>
        /// Accepts the row when it is entirely non-decreasing or entirely non-increasing, and equal
        /// neighbours are allowed either way. The first pass looks for any drop; only if it finds
        /// one does the second pass require that nothing rises. For example, 1,2,2,5 and 9,4,1
        /// pass, while 1,3,2 fails. Comparisons with NaN are false, so blank cells never count as a
        /// drop or a rise.
        /// </summary>
        private bool ValidateCellValues()
        {
            bool ret = false;
            bool decreasedValue = false;

            // Compares GetCell(index + 1, 1) with GetCell(index, 1) for index 1 up to CellCount -
            // 1. ret becomes true only when the loop reaches the last index without a drop, so a
            // CellCount of 0 returns false and 1 returns true.
            for (int index = 0; index < CellCount; index++)
            {
                if (index != 0 && gridView1.GetCell(index + 1, 1).Value < gridView1.GetCell(index, 1).Value)
                {
                    decreasedValue = true;
                    break;
                }
                else if (index + 1 == CellCount)
                {
                    ret = true;
                }
            }

            if (decreasedValue)
            {
                for (int index = 0; index < CellCount; index++)
                {
                    if (index != 0 && gridView1.GetCell(index + 1, 1).Value > gridView1.GetCell(index, 1).Value)
                    {
                        ret = false;
                        break;
                    }
                    else if ((index + 1) == CellCount)
                    {
                        ret = true;
                    }
                }
            }


            return ret;
        }

        /// <summary>
        /// Saves the edited axis. Headers takes the grid's values before validation, so it keeps
        /// them even when they are rejected. CausesValidation is off for this button, so an invalid
        /// From, To or Increment box does not block it.
        /// </summary>
        private void simpleButtonApply_Click(object sender, EventArgs e)
        {
            this.Headers = this.gridView1.Values;
            if (!ValidateCellValues())
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(this, "AscendingOrDescendingOrder".Localize(),"Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Flattens the [column, 0] array into the one-dimensional axis that
            // AxisTemplateManager stores.
            float[] updatedHeaders = new float[this.CellCount];
            for (int i = 0; i < CellCount; i++)
            {
                updatedHeaders[i] = Headers[i, 0];
            }
            // This check comes after validation, so with no channel chosen, an ordering error is
            // shown before this message.
            if (this.SelectedChannel == null)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("ChooseAxisToEdit".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (this.SelectedChannel != null)
            {
                AxisTemplateManager.SetGridAxis(this.SelectedChannel, updatedHeaders);
            }
        }

        /// <summary>
        /// Enter applies the column count at once. Other keys are blocked with a message unless
        /// they are digits, backspace (code 8), or the current culture's decimal separator or
        /// negative sign. The editor's mask can still reject the allowed ones.
        /// </summary>
        private void textEditColCount_KeyPress(object sender, KeyPressEventArgs e)
        {
            System.Globalization.NumberFormatInfo numberInfo = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            string decimal_Seperator = numberInfo.NumberDecimalSeparator;
            string negative_sign = numberInfo.NegativeSign;

            if(e.KeyChar == '\r')
            {
                colCountApplyValue();
                return;
            }

            if (!Char.IsDigit(e.KeyChar))
            {
                if (e.KeyChar != 8)
                {
                    if (!e.KeyChar.ToString().Equals(decimal_Seperator))
                    {
                        if (!e.KeyChar.ToString().Equals(negative_sign))
                        {
                            e.Handled = true;
                            DevExpress.XtraEditors.XtraMessageBox.Show("NumericValue".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Warns when the combo is clicked while there are no axis channels to choose from.
        /// </summary>
        private void comboBoxEditChannel_Click(object sender, EventArgs e)
        {
            if ((this.XAxisChannelID == null && this.YAxisChannelID == null) || this.comboBoxEditChannel.Properties.Items.Count == 0)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("AssignChannelsToAxes".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fills From with the channel's smallest recorded sample, rounded to the channel precision
        /// unless that is -1. Nothing changes when ActualSelectedChannel is null or unavailable.
        /// </summary>
        private void LoadMinAutoAxisValue()
        {
            if (this.ActualSelectedChannel != null && ActualSelectedChannel.IsAvailable())
            {
                int channelPrecision = ChannelManager.GetChannelPrecision(this.ActualSelectedChannel);
                if (channelPrecision != -1)
                {
                    this.textEditAutoAxis_From.Text = Math.Round(ChannelManager.GetChannelMinSample(this.ActualSelectedChannel), channelPrecision).ToString(CultureInfo.CurrentCulture);
                }
                else
                {
                    this.textEditAutoAxis_From.Text = ChannelManager.GetChannelMinSample(this.ActualSelectedChannel).ToString(CultureInfo.CurrentCulture);
                }
            }
        }

        /// <summary>
        /// Same as LoadMinAutoAxisValue, but fills To with the largest sample.
        /// </summary>
        private void LoadMaxAutoAxisValue()
        {
            if (this.ActualSelectedChannel != null && ActualSelectedChannel.IsAvailable())
            {
                int channelPrecision = ChannelManager.GetChannelPrecision(this.ActualSelectedChannel);
                if (channelPrecision != -1)
                {
                    this.textEditAutoAxis_To.Text = Math.Round(ChannelManager.GetChannelMaxSample(this.ActualSelectedChannel), channelPrecision).ToString(CultureInfo.CurrentCulture);
                }
                else
                {
                    this.textEditAutoAxis_To.Text = ChannelManager.GetChannelMaxSample(this.ActualSelectedChannel).ToString(CultureInfo.CurrentCulture);
                }
            }
        }

        /// <summary>
        /// This button and its Max counterpart have CausesValidation off. Clicking them therefore
        /// does not run the focused box's Validating handler, so an invalid From or To can still be
        /// replaced.
        /// </summary>
        private void simpleButtonAutoAxis_LoadMinValue_Click(object sender, EventArgs e)
        {
            LoadMinAutoAxisValue();
        }

        private void simpleButtonAutoAxis_LoadMaxValue_Click(object sender, EventArgs e)
        {
            LoadMaxAutoAxisValue();
        }

        /// <summary>
        /// Parsing uses the current culture, so "1,5" is valid where the comma is the decimal
        /// separator. Cancelling keeps focus in the box and shows ErrorText.
        /// </summary>
        private void textEditAutoAxis_From_Validating(object sender, CancelEventArgs e)
        {
            double value;
            e.Cancel = !(double.TryParse(this.textEditAutoAxis_From.Text, out value));
            if (e.Cancel)
            {
                this.textEditAutoAxis_From.ErrorText = "Invalid value. Must be a decimal value. (Ex: 1.1234)".Localize();
            }
        }

        private void textEditAutoAxis_To_Validating(object sender, CancelEventArgs e)
        {
            double value;
            e.Cancel = !(double.TryParse(this.textEditAutoAxis_To.Text, out value));
            if (e.Cancel)
            {
                this.textEditAutoAxis_To.ErrorText = "Invalid value. Must be a decimal value. (Ex: 1.1234).".Localize();
            }
        }

        /// <summary>
        /// Despite its name, this handles Validating for the Increment box.
        /// </summary>
        private void textEditAutoAxis_By_Validating(object sender, CancelEventArgs e)
        {
            double value;
            e.Cancel = !(double.TryParse(this.textEditAutoAxis_Increment.Text, out value));
            if (e.Cancel)
            {
                this.textEditAutoAxis_Increment.ErrorText = "Invalid value. Must be a decimal value. (Ex: 1.1234).".Localize();
            }
        }

        /// <summary>
        /// Rebuilds the axis as an arithmetic sequence starting at From and stepping by Increment
        /// until To is reached or passed. Nothing happens if any box fails to parse. A zero
        /// increment, equal From and To, or an increment pointing away from To each show an error
        /// instead.
        /// </summary>
        private void simpleButtonAutoAxis_Generate_Click(object sender, EventArgs e)
        {
            double from, to, by;
            if (double.TryParse(this.textEditAutoAxis_From.Text, out from) && double.TryParse(this.textEditAutoAxis_To.Text, out to) && double.TryParse(this.textEditAutoAxis_Increment.Text, out by))
            {
                if (by == 0)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show("Increment value must not be zero.".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (from < to)
                {
                    if (by > 0)
                    {
                        // Counts the whole steps that fit, plus one for From; if the last value
                        // falls short of To, one more cell is added, so the row can pass To. For
                        // example, 0 to 100 by 10 gives 11 cells ending at 100, while 0 to 100 by
                        // 30 gives 5 cells: 0, 30, 60, 90, 120.
                        int cellCount = ((int)((to - from) / by)) + 1;
                        if ((from + ((cellCount - 1) * by)) < to)
                        {
                            cellCount++;
                        }
                        CellCount = cellCount;
                        this.textEditColCount.Text = cellCount.ToString();
                        // The grid's values are read after CellCount has changed the column count.
                        // Entry [i, 0] is overwritten with from + i*by, and the same array becomes
                        // Headers.
                        float[,] vals = this.gridView1.Values;
                        for (int i = 0; i < cellCount; ++i)
                        {
                            vals[i, 0] = (float)(from + (i * by));
                        }
                        this.gridView1.Values = vals;
                        this.Headers = vals;
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(this, "Increment value must be positive for these 'From' and 'To' values.".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else if (from > to)
                {
                    if (by < 0)
                    {
                        // Mirrors the ascending case with a negative step: 100 to 0 by -30 gives
                        // 100, 70, 40, 10, -20.
                        int cellCount = ((int)((to - from) / by)) + 1;
                        if ((from + ((cellCount - 1) * by)) > to)
                        {
                            cellCount++;
                        }
                        CellCount = cellCount;
                        this.textEditColCount.Text = cellCount.ToString();
                        float[,] vals = this.gridView1.Values;
                        for (int i = 0; i < cellCount; ++i)
                        {
                            vals[i, 0] = (float)(from + (i * by));
                        }
                        this.gridView1.Values = vals;
                        this.Headers = vals;
                    }
                    else
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show(this, "Increment value must be negative for these 'From' and 'To' values.".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(this, "'From' and 'To' values must not be equal.".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
        }
    }
}
