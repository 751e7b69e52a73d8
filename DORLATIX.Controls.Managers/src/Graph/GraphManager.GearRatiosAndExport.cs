/*
 * This partial class drives the graph's right-click menus, stores manual axis ranges, and applies
 * trim and shift edits to the first selected file. After an edit it redraws, autoscales and raises
 * EditModeWriteFileAction. It also finds gear-ratio segments from the predefined gear ratio
 * channel into the shared segs list. CheckForSingleGearRatio must run before
 * UpdateSamplesForSingleGearRatio, because the second only reads the segs that the first rebuilt.
 * The nested CSVFileFactory reads the point arrays of the Graph it captured and writes them as CSV
 * text, filling gaps from neighbouring rows.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Gigasoft.ProEssentials;
using Gigasoft.ProEssentials.Enums;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Graph;
using DORLATIX.Diagnostics;
using DORLATIX.Files.AxisTemplate;
using DORLATIX.Files.LogFiles;
using DORLATIX.Localization;
using DORLATIX.Security;
using DORLATIX.Suite.Shared;
using DORLATIX.Utils;
using deskmetrics = DORLATIX.Utils.deskmetrics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace DORLATIX.Controls.Managers.Graph
{
    public partial class GraphManager : INotifyPropertyChanged, IDisposable

    {
        #region Calculated Auto Properties

        public eEditMode EditMode { get => Graph.EditModeType; }

        /// <summary>
        /// Only a right click does anything. With no edit mode active, the menu check marks are
        /// synced, the graph area under the pointer is recorded, and a settings menu opens. In Trim
        /// or Shift mode, the graph is prepared first and then that mode's edit menu opens.
        /// </summary>
        private void GraphMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (Graph.EditModeType == eEditMode.None)
                {
                    //need to save off the last graph the user right clicked, so we know what axis to edit in that area first
                    itemLockAxes.Checked = AxesLocked;
                    itemShowCursor.Checked = Graph.ShowCursor;
                    //i might have to change this if we allow more axis types to be manual scaling capible
                    itemManualScaling.Checked = ManualAxes.All((v) => v);

                    //lets find which axis is in the clicked graph
                    for (int j = 0; j < 3; j++)
                    {
                        // The working axis must be set before GetRectAxis so the rectangle belongs
                        // to axis j. The first of the three areas that contains the click wins. If
                        // none contains it, LastGraphClicked keeps its previous value.
                        Graph.PeGrid.WorkingAxis = j;
                        if (Graph.PeFunction.GetRectAxis().Contains(e.Location))
                        {
                            LastGraphClicked = j;
                            break;
                        }
                    }

                    // Menus open at the screen pointer position (Control.MousePosition), not at
                    // e.Location, which is in the control's client coordinates.
                    if (ChannelDisplayMode == GraphChannelMode.PostRun)
                        ContextMenuStripSettings.Show(Control.MousePosition.X, Control.MousePosition.Y);
                    else
                        LiveGraphMenu.Show(Control.MousePosition.X, Control.MousePosition.Y);
                }

                if (Graph.EditModeType == eEditMode.Trim)
                {
                    Graph.PrepareToDisplayContextMenu();
                    ContextEditMenuStripSettings_Trim.Show(Control.MousePosition.X, Control.MousePosition.Y);
                }
                if (Graph.EditModeType == eEditMode.Shift)
                {
                    Graph.PrepareToDisplayContextMenu();
                    ContextEditMenuStripSettings_Shift.Show(Control.MousePosition.X, Control.MousePosition.Y);
                }
            }
        }

        #endregion Calculated Auto Properties

        #region Event Invocation Methods

        /// <summary>
        /// The range is stored even when manual scaling is off for this axis, so turning it on
        /// later uses it. The graph itself changes only while ManualAxes[axisIdx] is set.
        /// </summary>
        public void SetManualYAxis(int axisIdx, double min, double max)
        {
            yManualMins[axisIdx] = min;
            yManualMaxes[axisIdx] = max;

            // Six axes exist, a left and a right Y for each of up to three graphs.
            if (ManualAxes[axisIdx] && (axisIdx >= 0 && axisIdx < 6))
            {
                Graph.PeGrid.WorkingAxis = GetWorkingAxisFromAxisIndex(axisIdx);

                // Even indices drive the left Y range and odd indices the right one. For example,
                // axisIdx 3 selects the working axis for index 3 and sets ManualMinRYSafe and
                // ManualMaxRYSafe.
                if (axisIdx == 0 || axisIdx == 2 || axisIdx == 4)
                {
                    Graph.ManualMinYSafe = min;
                    Graph.ManualMaxYSafe = max;
                }
                else
                {
                    Graph.ManualMinRYSafe = min;
                    Graph.ManualMaxRYSafe = max;
                }

                if (YChannelIDs[axisIdx] != null)
                {
                    //save off the settings so we can restore them the next time we scale
                    AxisTemplateManager.SetGraphAxis(YChannelIDs[axisIdx], Convert.ToSingle(min), Convert.ToSingle(max));
                }
            }
        }

        /// <summary>
        /// Returns the stored value whether or not manual scaling is on. Indices outside 0 to 5
        /// throw ArgumentException.
        /// </summary>
        public double GetManualYMin(int axisIdx)
        {
            if (axisIdx >= 0 && axisIdx <= 5)
            {
                return yManualMins[axisIdx];
            }
            else
            {
                throw new ArgumentException("Axis Index is out of range.", "axisIdx");
            }
        }

        public double GetManualYMax(int axisIdx)
        {
            if (axisIdx >= 0 && axisIdx <= 5)
            {
                return yManualMaxes[axisIdx];
            }
            else
            {
                throw new ArgumentException("Axis Index is out of range.", "axisIdx");
            }
        }

        /// <summary>
        /// As with the Y axes, the values are kept always but reach the graph only while
        /// ManualXAxis is true.
        /// </summary>
        public void SetManualXAxis(double min, double max)
        {
            xManualMin = min;
            xManualMax = max;
            if (ManualXAxis)
            {
                Graph.ManualMinXSafe = min;
                Graph.ManualMaxXSafe = max;
            }
        }

        public double GetManualXMin()
        {
            return xManualMin;
        }

        public double GetManualXMax()
        {
            return xManualMax;
        }

        /// <summary>
        /// Each edit targets the first selected file, with byte.MaxValue meaning none is selected.
        /// Channel changes sit between BeginChangingChannelList and EndChangingChannelList.
        /// Afterwards the graph is redrawn and autoscaled, listeners are told, a metric is sent,
        /// and the edit state is reset.
        /// </summary>
        private void PerformEditModeAction(EditModeActionData actionData)
        {
            double t;

            switch (actionData.EditMode)
            {
                case eEditMode.Trim:
                    var fdex = ChannelManager.GetFirstSelectedFileIndex();
                    // With no file selected the method leaves before ResetEditModeState, so the
                    // graph stays in its edit state.
                    if (fdex == byte.MaxValue) break;

                    // The reference time is converted from the user's selected unit to seconds and
                    // rounded to three places. For example, 12.34567 s becomes 12.346.
                    t = UnitsManager.ConvertFromSelected(Unit.Time.seconds, actionData.ReferenceTime, true);
                    //snap to the nearest millisecond
                    t = Math.Round(t, 3); 
                    ChannelManager.BeginChangingChannelList();

                    // Any region other than Before or After removes nothing, but the redraw, the
                    // event and the reset still happen.
                    switch (actionData.EditRegion)
                    {
                        case eEditRegion.Before:
                            ChannelManager.RemoveSamplesAllChannelsBeforeMarker(fdex, t);
                            break;

                        case eEditRegion.After:
                            ChannelManager.RemoveSamplesAllChannelsAfterMarker(fdex, t);
                            break;
                    }
                    ChannelManager.EndChangingChannelList();
                    PutChannelsOnGraph();
                    AutoScaleAxes();
                    // FileIndex is written before the event is raised so handlers can see which
                    // file changed.
                    actionData.FileIndex = fdex;

                    //Let any containers know about the edit event
                    InformContainerValueChanged(new GraphDataChangedFromEditEventArgs(actionData));
                    deskmetrics.BrirolioMetrics.SendMessage("DataCenter Trim", "", "DataCenter");

                    Graph.ResetEditModeState();
                    break;

                case eEditMode.Shift:
                    fdex = ChannelManager.GetFirstSelectedFileIndex();
                    if (fdex == byte.MaxValue) break;
                    ChannelManager.BeginChangingChannelList();
                    // The shift amount goes through the same conversion to seconds as the trim
                    // time but, unlike it, is not rounded.
                    ChannelManager.ShiftSamplesForFile(fdex, UnitsManager.ConvertFromSelected(Unit.Time.seconds, actionData.ShiftAmount, true));
                    ChannelManager.EndChangingChannelList();
                    PutChannelsOnGraph();
                    AutoScaleAxes();

                    actionData.FileIndex = fdex;

                    //Let any containers know about the edit event
                    InformContainerValueChanged(new GraphDataChangedFromEditEventArgs(actionData));
                    deskmetrics.BrirolioMetrics.SendMessage("DataCenter Shift", "", "DataCenter");

                    Graph.ResetEditModeState();
                    break;
                case eEditMode.None:                    // mode where no action is taken.  Sometimes invoked with no edit action data
                    break;
            }
        }

        /// <summary>
        /// This function is used for update routines to fix single gear ratio files after Gearshifts were removed
        /// </summary>
        /// <param name="fdex"></param>
        /// <param name="gearRatioIDSelected"></param>
        public void UpdateSamplesForSingleGearRatio(byte fdex, int gearRatioIDSelected)
        {
            // This relies on segs having been built by FindGearRatioSegments (through
            // CheckForSingleGearRatio). Pruning runs only when segs hold more than one distinct ID
            // and a real selection (not -1) was given. Any exception, including one from segs
            // being null, is logged and not rethrown.
            try
            {
                //make sure dev didnt call this when no multiple gear ratios exist
                if (segs.Select(vs => vs.ID).GroupBy(vs => vs).Select(grp => grp.First()).ToList().Count > 1 && gearRatioIDSelected != -1)
                {
                    // Aggregated segments share an ID, so one selected ID can match several
                    // segments spread across the run.
                    var t = segs.Where(seq => seq.ID == gearRatioIDSelected).ToList();
                    ChannelManager.BeginChangingChannelList();
                    ChannelManager.RemoveNotUsedSamplesForSingleGearRatio(fdex, t);
                    ChannelManager.EndChangingChannelList();
                }
            }
            catch (Exception exC)
            { Logger.Error(exC.Message, Logger.GetString(exC)); }
        }

        /// <summary>
        /// Rebuilds segs as a side effect. Returns true when the search succeeded and it produced
        /// more than one segment. It counts segments, not distinct IDs, so two segments merged
        /// under one ID still give true.
        /// </summary>
        public bool CheckForSingleGearRatio(byte fdex)
        {
            if (FindGearRatioSegments(fdex))
            {
                if (segs != null && segs.Count() > 1)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// This function is used for update routines to fix single gear ratio files after Gearshifts were removed
        /// </summary>
        /// <param name="fdex"></param>
        /// <returns></returns>
        private bool FindGearRatioSegments(byte fdex)
        {
            // segs is reset first, so every early false return leaves it empty; an exception
            // partway through leaves what was built so far. Samples are grouped into segments
            // whose values stay inside a tolerance band. Segments too short are dropped, and the
            // rest with similar averages are merged under one ID. Any exception returns false.
            try
            {
                segs = new List<GearRatioSegment>();

                bool found = false;
                byte indexFound = 0;
              
                var gearratioIDs = ChannelManager.GetAvailibleChannelIDs(SourceTypeID.Predefined, (int)PredefineChannelID.gearRatio);
                if (gearratioIDs != null && gearratioIDs.Count > 0)
                {
                    //need to make sure channel we are looking at is of gear ratio type, and the same fileindex we are comparing
                    for (byte i = 0; i < gearratioIDs.Count; i++)
                    {
                        // No break here, so when several gear ratio channels belong to this file,
                        // the last one found is used.
                        if (gearratioIDs[i].FileIndex == fdex)
                        {
                            found = true;
                            indexFound = i;
                        }
                    }
                    if (found)
                    {
                        var allChannelsamples = ChannelManager.GetAllChannelSamples(gearratioIDs[indexFound]);

                        if (allChannelsamples != null)
                        {
                            if (allChannelsamples.Count() > 0)
                            {
                                // The first sample only seeds the reference value and the bounds.
                                // Samples and times are added only by the loop, which starts at
                                // index 1.
                                double refValD = allChannelsamples[0].Value;
                                int segId = 0;
                                bool saveSegment = false;

                                GearRatioSegment seg = new GearRatioSegment();
                                seg.minSV = allChannelsamples[0].Value;
                                seg.maxSV = allChannelsamples[0].Value;

                                //if there is a negative number in our data we need to punt looking for gear ratios
                                double sV, refValNewSeg;
                                refValNewSeg = SingleGearRatio_SegmentToleranceBand;

                                // Null entries are skipped and take no part in the band, time or
                                // end-of-data checks.
                                for (int i = 1; i < allChannelsamples.Length; i++)
                                {
                                    if (allChannelsamples[i] != null)
                                    {
                                        sV = allChannelsamples[i].Value;
                                        DateTime sT = allChannelsamples[i].Time;

                                        // A negative value stops the scan. The segment in progress
                                        // is dropped, but segments already saved stay and the
                                        // merging pass still runs.
                                        if (sV < 0)
                                        {
                                            break;
                                        }

                                        // The reference value stays at the segment's first value,
                                        // so samples lying between minSV and maxSV leave the
                                        // bounds alone. Example with a band of 0.5 and a start at
                                        // 3.0: 3.3 raises maxSV to 3.3, since 3.3 < 3.5; a later
                                        // 3.6 fails 3.6 < 3.5 and closes the segment.
                                        if (sV > refValD)// if sV is greater value of current refvalD
                                        {
                                            if (sV > seg.maxSV) // if sV is greater then current seg.MaxSV
                                            {
                                                if (sV < seg.minSV + refValNewSeg)
                                                {
                                                    seg.maxSV = sV;
                                                }
                                                else
                                                {
                                                    saveSegment = true;
                                                }
                                            }
                                        }
                                        else if (sV < refValD)//if sV is less then current refvalD
                                        {
                                            // This is the mirror of the upward case and keeps
                                            // maxSV minus minSV under the band. With maxSV 3.3 and
                                            // a band of 0.5, a 2.9 lowers minSV, but 2.8 fails 2.8
                                            // > 2.8 and closes the segment.
                                            if (sV < seg.minSV) //if sV is less then current seg.minSV
                                            {
                                                if (sV > seg.maxSV - refValNewSeg)
                                                {
                                                    seg.minSV = sV;
                                                }
                                                else
                                                {
                                                    saveSegment = true;
                                                }
                                            }
                                        }

                                        // The sample that breaks the band joins neither segment.
                                        // The new segment is seeded from the next sample, which
                                        // the next iteration adds.
                                        if (!saveSegment)
                                        {
                                            seg.samples.Add(sV);
                                            seg.times.Add(sT);
                                        }

                                        // The time bounds are widened even by the sample that
                                        // broke the band, so it still counts toward the closing
                                        // segment's duration.
                                        if (DateTime.Compare(sT, seg.minDateTime) < 0)
                                        {
                                            seg.minDateTime = sT;
                                        }
                                        if (DateTime.Compare(sT, seg.maxDateTime) > 0)
                                        {
                                            seg.maxDateTime = sT;
                                        }

                                        // Reaching the last element forces a close so the final
                                        // segment is measured and saved.
                                        if (i >= allChannelsamples.Length - 1)
                                        {
                                            saveSegment = true;
                                        }
                                        if (saveSegment)
                                        {
                                            // Segments whose TotalSegmentTime is not above
                                            // SingleGearRatio_MinimumSegmentTime seconds are
                                            // discarded and take no ID. Kept segments are numbered
                                            // 101, 102, and so on.
                                            if (seg.TotalSegmentTime().TotalSeconds > SingleGearRatio_MinimumSegmentTime)
                                            {
                                                segId++;
                                                seg.ID = segId + 100;//done to make sure we know gear ratio id has been reset in aggregation
                                                seg.CalcAve();
                                                segs.Add(seg);
                                            }
                                            // The reference value and the bounds restart from the
                                            // next sample, which is not yet added to the segment.
                                            if (i + 1 < allChannelsamples.Length)
                                            {
                                                seg = new GearRatioSegment();
                                                refValD = allChannelsamples[i + 1].Value;
                                                seg.minSV = allChannelsamples[i + 1].Value;
                                                seg.maxSV = allChannelsamples[i + 1].Value;
                                            }
                                            saveSegment = false;
                                        }
                                    }
                                }

                                //another pass to aggregate segments of similar gear ratios that were different due to changing record rate of ALD
                                double currentLow, currentHigh;
                                // Each segment anchors a window of its average plus or minus 0.75
                                // of the band, with the low end clamped at 0. With a band of 0.5
                                // and an average of 3.0 the window is 2.625 to 3.375, so a later
                                // segment averaging 3.2 takes the anchor's ID. A segment already
                                // claimed keeps its first matching ID but can still anchor later
                                // ones.
                                for (int i = 0; i < segs.Count - 1; i++)
                                {
                                    if ((segs[i].avgValue - (refValNewSeg * .75)) > 0)
                                    {
                                        currentLow = segs[i].avgValue - (refValNewSeg * .75);
                                    }
                                    else
                                    {
                                        currentLow = 0;
                                    }
                                    currentHigh = segs[i].avgValue + (refValNewSeg * .75);

                                    for (int j = i + 1; j < segs.Count; j++)
                                    {
                                        if (!segs[j].aggregate)
                                        {
                                            if (segs[j].avgValue >= currentLow && segs[j].avgValue <= currentHigh)
                                            {
                                                segs[j].ID = segs[i].ID;
                                                segs[i].aggregate = true;
                                                segs[j].aggregate = true;
                                            }
                                        }
                                    }
                                }

                                // Returns true even when no segment met the minimum time and segs
                                // is empty.
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion Event Invocation Methods

        #region Public Methods

        public List<BaseLogfile> OpenLogs { get; set; }

        /// <summary>
        /// Raises EditModeWriteFileAction. With no subscribers the null-conditional call does
        /// nothing.
        /// </summary>
        protected virtual void InformContainerValueChanged(GraphDataChangedFromEditEventArgs e)
        {
            EditModeWriteFileAction?.Invoke(this, e);
        }

        protected virtual void EditModeExitRequestValueChanged()
        {
            EditModeExitRequest?.Invoke(this);
        }

        protected virtual void HelpRequest(UserHelpRequestEventArgs e)
        {
            DisplayHelpWindow?.Invoke(this, e);
        }
        /// <summary>
        /// Created on first access and bound to the Graph object at that moment. The factory keeps
        /// that reference even if Graph later returns another object.
        /// </summary>
        public CSVFileFactory CSVExporter
        {
            get
            {
                if (this._CSVFileFactory == null)
                {
                    this._CSVFileFactory = new CSVFileFactory(this, this.Graph);
                }
                return this._CSVFileFactory;
            }
        }
        public class CSVFileFactory
        {
            private CustomPeGraph graph;
            private GraphManager mgr;

            internal CSVFileFactory(GraphManager mgr, CustomPeGraph graph)
            {
                this.mgr = mgr;
                this.graph = graph;
            }

            /// <summary>
            /// The first column is time, or the X channel's name when one is set. Each Y slot with
            /// an assigned, available channel becomes a column. Rows are the sorted distinct X
            /// values found across this file's subsets, thinned by stepIncrement. Returns true only
            /// if the write succeeds. IOException is logged; other exceptions propagate.
            /// </summary>
            public bool ExportVisibleState(string destFile, byte fileIndex, int dataPrecision = 2, double stepIncrement = .001)
            {
                bool retVal = false;
                // For example, dataPrecision 2 gives "F2", so 1.5 is written as 1.50 in invariant
                // culture.
                string dataFormat = string.Format("F{0}", dataPrecision);
                bool[] yColWritten = new bool[mgr.numGraphs * 2];
                StringBuilder sb = new StringBuilder();

                bool timeDomain = true;
                
                if (mgr.XChannelID != null)
                {
                    timeDomain = false;
                }

                //write out channel names
                string col1ChannelName = "time";

                if (!timeDomain)
                    col1ChannelName = ChannelManager.FindChannelName(mgr.XChannelID);
                sb.AppendFormat("{0}", col1ChannelName);
                // yColWritten records which slots got a header so data rows emit exactly the same
                // columns.
                for (int i = 0; i < mgr.numGraphs * 2; i++)
                {
                    if (mgr.YChannelIDs[i] != null && mgr.YChannelIDs[i].IsAvailable())
                    {
                        sb.AppendFormat(", {0}", ChannelManager.FindChannelName(mgr.YChannelIDs[i]));
                        yColWritten[i] = true;
                    }
                }

                sb.AppendLine();

                int numDataPts = graph.PeData.Points;

                //first get the bounds of the datasets
                Dictionary<double, double[]> vals = new Dictionary<double, double[]>();
                bool[] hasData = new bool[mgr.numGraphs * 2];
                // Points from different subsets that share an X value merge into one row. A later
                // point with the same X in the same subset overwrites the earlier value.
                // double.MaxValue marks an empty cell throughout.
                for (int j = 0; j < numDataPts; j++)
                {
                    for (int i = 0; i < mgr.NumGraphs * 2; i++)
                    {
                        int dataSubsetIndex = mgr.GetPeGraphSubsetIndex(i, fileIndex);
                        if (!double.IsNaN(graph.PeData.Xii[dataSubsetIndex, j]) && !double.IsInfinity(graph.PeData.Xii[dataSubsetIndex, j]) && graph.PeData.Xii[dataSubsetIndex, j] != double.MaxValue)
                        {
                            if (!vals.ContainsKey(graph.PeData.Xii[dataSubsetIndex, j]))
                            {
                                vals.Add(graph.PeData.Xii[dataSubsetIndex, j], new double[mgr.NumGraphs * 2]);
                                //populate with null values so we can differentiate
                                for (int k = 0; k < vals[graph.PeData.Xii[dataSubsetIndex, j]].Length; k++)
                                {
                                    vals[graph.PeData.Xii[dataSubsetIndex, j]][k] = double.MaxValue;
                                }
                            }
                            // hasData marks slots that got at least one value; only those slots
                            // have their gaps filled.
                            vals[graph.PeData.Xii[dataSubsetIndex, j]][i] = graph.PeData.Yii[dataSubsetIndex, j];
                            hasData[i] = true;
                        }
                    }
                }

                //now we need to sort the dictionary items
                List<double> keys = vals.Keys.OrderBy((v) => v).ToList();

                //determine how many data points to skip
                int dataStep = (int)Math.Round((keys.Count() * stepIncrement) + .5);
                // The step is keys × stepIncrement + 0.5, rounded. With the default .001, 2500
                // keys give 3.0, so every third row is written; 400 keys give 0.9, so every row
                // is. With no keys, 0.5 rounds to even 0, and the clamp keeps the loop from never
                // advancing.
                if (dataStep < 1)
                    dataStep = 1;

                // Skipped rows are not written but still serve as neighbours, since the gap search
                // walks the full keys list.
                for (int j = 0; j < keys.Count; j += dataStep)
                {
                    double keyVal = keys[j];
                    if (!double.IsNaN(keyVal) && !double.IsInfinity(keyVal) && keyVal != double.MaxValue)
                    {
                        sb.AppendFormat("{0}", keyVal.ToString(dataFormat, CultureInfo.InvariantCulture));
                        for (int i = 0; i < vals[keyVal].Length; i++)
                        {
                            // A gap takes its nearest valid neighbours above and below in key
                            // order. If both are equal, their value is copied; otherwise
                            // Functions.Interpolate estimates it at this key. The filled value is
                            // stored back, so it becomes a neighbour for later gaps. A gap before
                            // the first or after the last value stays blank.
                            if (hasData[i])
                            {
                                //Clamp data to trails of graph data so values don't disapear in graph
                                if (double.IsNaN(vals[keyVal][i]) || double.IsInfinity(vals[keyVal][i]) || vals[keyVal][i] == double.MaxValue)
                                {
                                    int lowerIdx = FindClosestLowerIndex(vals, j, keys, i);
                                    int upperIdx = FindClosestUpperIndex(vals, j, keys, i);
                                    if (lowerIdx != -1 && upperIdx != -1)
                                    {
                                        if (vals[keys[lowerIdx]][i] == vals[keys[upperIdx]][i])
                                            vals[keyVal][i] = vals[keys[upperIdx]][i];
                                        else
                                        {
                                            //estimate the value
                                            vals[keyVal][i] = Functions.Interpolate(keys[lowerIdx], vals[keys[lowerIdx]][i], keyVal, keys[upperIdx], vals[keys[upperIdx]][i]);
                                        }
                                    }
                                }
                            }

                            // A slot that has data but no header column is filled but never
                            // written.
                            if (yColWritten[i])
                            {
                                if (!double.IsNaN(vals[keyVal][i]) && !double.IsInfinity(vals[keyVal][i]) && vals[keyVal][i] != double.MaxValue)
                                    sb.AppendFormat(", {0}", vals[keyVal][i].ToString(dataFormat, CultureInfo.InvariantCulture));
                                else
                                    sb.Append(", ");
                            }
                        }
                        sb.AppendLine();
                    }
                }

                // The whole file is built in memory and written in one call, replacing any
                // existing file.
                try
                {
                    File.WriteAllText(destFile, sb.ToString());
                    retVal = true;
                }
                catch (IOException e)
                { Logger.Error(e.Message, Logger.GetString(e)); }

                return retVal;
            }
        }

        /// <summary>
        /// Scans forward from keyIndex + 1 for the first key whose column holds a value that is not
        /// NaN, infinite or double.MaxValue. Returns -1 if none is found.
        /// </summary>
        private static int FindClosestUpperIndex(Dictionary<double, double[]> vals, int keyIndex, List<double> keys, int columnIndex)
        {
            int index = -1;

            for (int i = keyIndex + 1; i < keys.Count; i++)
            {
                if (!double.IsNaN(vals[keys[i]][columnIndex]) && !double.IsInfinity(vals[keys[i]][columnIndex]) && vals[keys[i]][columnIndex] != double.MaxValue)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// The backward twin of FindClosestUpperIndex. It scans from keyIndex - 1 down to 0 and
        /// returns -1 when no valid value lies below.
        /// </summary>
        private static int FindClosestLowerIndex(Dictionary<double, double[]> vals, int keyIndex, List<double> keys, int columnIndex)
        {
            int index = -1;

            for (int i = keyIndex - 1; i >= 0; i--)
            {
                if (!double.IsNaN(vals[keys[i]][columnIndex]) && !double.IsInfinity(vals[keys[i]][columnIndex]) && vals[keys[i]][columnIndex] != double.MaxValue)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        private void SingleGraphItemClick(object sender, EventArgs e)
        {
            NumGraphs = 1;
        }

        private void DoubleGraphItemClick(object sender, EventArgs e)
        {
            NumGraphs = 2;
        }

        private void TripleGraphItemClick(object sender, EventArgs e)
        {
            NumGraphs = 3;
        }

        private void EnableAfrReferenceItemClick(object sender, EventArgs e)
        {
            AfrReferenceLineEnabled = !AfrReferenceLineEnabled;
        }

        /// <summary>
        /// The check mark is read back from the property after the toggle, so it shows whatever
        /// value the setter kept.
        /// </summary>
        private void ItemMarkPointsClick(object sender, EventArgs e)
        {
            MarkDataPoints = !MarkDataPoints;
            itemMarkPoints.Checked = MarkDataPoints;
        }

        /// <summary>
        /// The passed level is not consulted. Visibility is recomputed from PermissionManager:
        /// technicians, engineers and holders of Test_Mark_Points see the item.
        /// </summary>
        private void FeaturePermissions_PermissionsChanged(PERMISSION_LEVEL e)
        {
            if (PermissionManager.isTechnicianOrEngineer() ||
                    PermissionManager.HasGlobalPermission(DORLATIX.Security.V2.Permission.Test_Mark_Points))
            {
                itemMarkPoints.Visible = true;
            }
            else
            {
                itemMarkPoints.Visible = false;
            }
        }

        /// <summary>
        /// Only applies in the time domain. With an X channel set, the call is ignored. The cursor
        /// is placed in seconds and redrawn.
        /// </summary>
        public void SetTime(TimeSpan time)
        {
            if (XChannelID == null)
            {
                Graph.CursorPosition = time.TotalSeconds;
                Graph.CustomGraphDrawCursor();
            }
        }

        #endregion Public Methods
    }
}
