/*
 * Builds the chart's contents from the selected X and Y channels and keeps the chart's table
 * annotations placed while the chart is laid out again. PutChannelsOnGraph is the central rebuild:
 * it clears and resizes the points, sets up the axes, labels each axis, adds data for every
 * visible file, then draws the cursor and the tables and refreshes. Mouse handlers share the
 * mouseDown, touchedXLabel and touchedYLabel flags. A click on a table annotation sets mouseDown,
 * which stops GraphParamUpdate from moving the tables and stops the release from opening the
 * channel menu. Per-graph table offsets in TableAnnotationX and TableAnnotationY are kept relative
 * to each graph's axis rectangle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Gigasoft.ProEssentials;
using Gigasoft.ProEssentials.Enums;
using Gigasoft.ProEssentials.Structs;
using DORLATIX.Channels;
using DORLATIX.Controls.Graph;
using DORLATIX.Localization;
using DORLATIX.Diagnostics;

namespace DORLATIX.Controls.Managers.Graph
{
    public partial class GraphManager : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// GraphParamUpdate treats a hot spot whose type lies in the inclusive range from
        /// FirstTableHotSpotType to LastTableHotSpotType as a table annotation being moved.
        /// </summary>
        private const int FirstTableHotSpotType = 23;
        private const int LastTableHotSpotType = 25;
        /// <summary>
        /// SelectedLineType casts this value to LineType as the step after ThickSolid.
        /// </summary>
        private const int ThickestLineTypeValue = 11;

        #region Helper methods
        /// <summary>
        /// Recursive search that needs Samples ordered by ascending Time, with endIdx an index
        /// inside the range. It returns an exact match, or, once the range is down to two adjacent
        /// samples, the earlier one if time lies between them, else the later one if it is within 1
        /// ms, else -1. Example: times 0, 10 and 20 ms, searching 15 ms over 0..2 gives middle 1
        /// (10 &lt; 15), so it recurses on 1..2. There 20 &gt; 15 and 10 &lt;= 15, so it returns 1.
        /// </summary>
        private int BinarySearchForTimestamp(Sample[] Samples, int startIdx, int endIdx, DateTime time)
        {
            if (startIdx == endIdx)
            {
                // A one-element range accepts only an exact time match.
                if (Samples[startIdx].Time == time) return startIdx;
                else return -1;
            }
            else if (endIdx - startIdx == 1)
            {
                // the element we're looking for is either at position
                // startIdx or endIdx
                if (endIdx < Samples.Count() &&
                    Samples[endIdx].Time > time && Samples[startIdx].Time <= time)
                {
                    // time falls at or after the earlier sample and before the later one, so the
                    // earlier one is taken.
                    return startIdx;
                }
                else if (Math.Abs(Samples[endIdx].Time.Ticks - time.Ticks) <= 10000)
                {
                    // The later sample is taken when it is within 10000 ticks of time; one tick is
                    // 100 ns, so that is 1 ms either side.
                    return endIdx;
                }
                else
                {
                    return -1;
                }
            }

            // The middle index stays as a bound in the recursion rather than middle±1, so a range
            // such as 0..3 (middle 1) keeps shrinking until two adjacent samples remain.
            int middleIdx = startIdx + (endIdx - startIdx) / 2;
            if (Samples[middleIdx].Time == time) return middleIdx;
            if (Samples[middleIdx].Time < time)
            {
                return BinarySearchForTimestamp(Samples, middleIdx, endIdx, time);
            }
            else if (Samples[middleIdx].Time > time)
            {
                return BinarySearchForTimestamp(Samples, startIdx, middleIdx, time);
            }
            else return -1;
        }

        /// <summary>
        /// Setting mouseDown stops GraphParamUpdate from moving the tables back and stops
        /// GraphMouseUp from opening the channel menu for this click. GraphMouseUp clears the flag
        /// again.
        /// </summary>
        private void GraphTableAnnotationClicked(object o, EventArgs e)
        {
            mouseDown = true;
        }

        /// <summary>
        /// Has two modes. While a table hot spot is active, it stores each table's position as an
        /// offset from its axis rectangle. Otherwise, when no table is being dragged, it puts the
        /// stored offsets back. Example: Table.X 250 with Rect.Left 200 stores 50; if Rect.Left
        /// later becomes 180, the table goes to X 230.
        /// </summary>
        private void GraphParamUpdate(object o, EventArgs e)
        {
            HotSpotData hotSpot = Graph.PeFunction.GetHotSpot();
            int hotSpotType = (int)hotSpot.Type;
            if (hotSpotType >= FirstTableHotSpotType && hotSpotType <= LastTableHotSpotType)
            {
                for (int g = 0; g < numGraphs; g++)
                {
                    // WorkingAxis and Table.Working choose the graph whose axis rectangle and
                    // table the following reads and writes address. Both are set before
                    // GetRectAxis is read.
                    Graph.PeGrid.WorkingAxis = g;
                    Graph.PeAnnotation.Table.Working = g;

                    Rectangle Rect = Graph.PeFunction.GetRectAxis();

                    // With the Custom location, X and Y act as explicit pixel positions.
                    Graph.PeAnnotation.Table.Location = SGraphTALocation.Custom;

                    // save it
                    TableAnnotationX[g] = Graph.PeAnnotation.Table.X - Rect.Left;
                    TableAnnotationY[g] = Graph.PeAnnotation.Table.Y - Rect.Top;
                    // After each graph's offset is saved, that table is kept inside the control.
                    ensureCurrentTableAnnotationBounds();
                }
            }
            else if (!mouseDown)
            {
                for (int g = 0; g < numGraphs; g++)
                {
                    Graph.PeGrid.WorkingAxis = g;
                    Graph.PeAnnotation.Table.Working = g;

                    Rectangle Rect = Graph.PeFunction.GetRectAxis();

                    Graph.PeAnnotation.Table.Location = SGraphTALocation.Custom;
                    Graph.PeAnnotation.Table.X = Rect.Left + TableAnnotationX[g];
                    Graph.PeAnnotation.Table.Y = Rect.Top + TableAnnotationY[g];
                    ensureCurrentTableAnnotationBounds();
                }
            }
        }

        /// <summary>
        /// Acts on the table chosen by Table.Working. When no hot spot is clicked and
        /// InfoBoxLocationRatios has an entry, the table is first placed at that fraction of the
        /// axis rectangle. Example: ratio (0.5, 0.25) with rectangle X 100, width 400, Y 20, height
        /// 200 gives X 300 and Y 70. It is then kept inside the control's bounds.
        /// </summary>
        private void ensureCurrentTableAnnotationBounds()
        {
            if (!Graph.ClickedHotSpot && Graph.PeAnnotation.Table.Working > -1 && Graph.PeAnnotation.Table.Working < InfoBoxLocationRatios.Length)
            {
                Graph.PeGrid.WorkingAxis = Graph.PeAnnotation.Table.Working;
                Graph.PeAnnotation.Table.Location = SGraphTALocation.Custom;
                Graph.PeAnnotation.Table.X = (int)(InfoBoxLocationRatios[Graph.PeAnnotation.Table.Working].X * Graph.PeFunction.GetRectAxis().Width + Graph.PeFunction.GetRectAxis().X);
                Graph.PeAnnotation.Table.Y = (int)(InfoBoxLocationRatios[Graph.PeAnnotation.Table.Working].Y * Graph.PeFunction.GetRectAxis().Height + Graph.PeFunction.GetRectAxis().Y);
            }

            Graph.PeAnnotation.Table.Location = SGraphTALocation.Custom;
            // GetRectTA is read once, after the Custom location is set, and each check below uses
            // that unadjusted rectangle.
            Rectangle rectTA = Graph.PeAnnotation.Table.GetRectTA();

            // An empty rectangle skips the bounds checks.
            if (!rectTA.IsEmpty)
            {
                if (rectTA.Bottom > Graph.Height)
                {
                    Graph.PeAnnotation.Table.Y = Graph.Height - rectTA.Height;
                }
                if (rectTA.Right > Graph.Width)
                {
                    Graph.PeAnnotation.Table.X = Graph.Width - rectTA.Width;
                }
                // A top edge at or above zero, or a negative left edge, is moved to pixel 1. An
                // edge past the right or bottom is pulled back by the table's own width or height.
                if (rectTA.Top <= 0)
                {
                    Graph.PeAnnotation.Table.Y = 1;
                }
                if (rectTA.Left < 0)
                {
                    Graph.PeAnnotation.Table.X = 1;
                }
            }
        }

        /// <summary>
        /// Both label flags are cleared at the start of every press, so only a label touched during
        /// this press can open the menu on release.
        /// </summary>
        private void Graph_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            touchedXLabel = false;
            touchedYLabel = false;
        }

        /// <summary>
        /// On release, a touched label opens the channel popup at the cursor unless a table
        /// annotation click is in progress. mouseDown is cleared afterwards in every case.
        /// </summary>
        private void GraphMouseUp(object sender, MouseEventArgs e)
        {
            if (touchedXLabel && !mouseDown)
            {
                touchedXLabel = false;
                // Only the X-label branch sets ButtonClicked before PopulateContextMenu. The
                // Y-label branch leaves its current value.
                ButtonClicked = WhichButtonClicked.XButtonClicked;
                PopulateContextMenu();
                PopupMenuChannels.ShowPopup(Control.MousePosition);
            }

            if (touchedYLabel && !mouseDown)
            {
                touchedYLabel = false;
                PopulateContextMenu();
                PopupMenuChannels.ShowPopup(Control.MousePosition);
            }

            mouseDown = false;
        }
        #endregion

        #region Graph Line Type Properties
        public LineType UnselectedLineType { get; set; }
        /// <summary>
        /// Returns the unselected type one step thicker: Thin to Medium, Medium to Thick, and Thick
        /// to the value cast from ThickestLineTypeValue. Any other value gives MediumSolid.
        /// </summary>
        public LineType SelectedLineType
        {
            get
            {
                LineType res = LineType.MediumSolid;

                switch (UnselectedLineType)
                {
                    case LineType.ThinSolid:
                        res = LineType.MediumSolid;
                        break;
                    case LineType.MediumSolid:
                        res = LineType.ThickSolid;
                        break;
                    case LineType.ThickSolid:
                        res = (LineType)ThickestLineTypeValue;
                        break;
                }
                return res;
            }
        }
        #endregion

        #region Changing the Graph
        public bool UseDottedRightAxisLine
        {
            get
            {
                return _UseDottedRightAxisLine;
            }
            set
            {
                // Each assignment runs a full rebuild through PutChannelsOnGraph.
                _UseDottedRightAxisLine = value;
                PutChannelsOnGraph();
            }
        }

        public void ManualPutChannelsOnGraph()
        {
            PutChannelsOnGraph();
        }

        public void PutLogEventsOnGraph()
        {
        }

        /// <summary>
        /// Returns true when the Y channel on axisIndex is available with samples in fileIndex. If
        /// an X channel is set, the X channel must also be available with samples. A null Y entry
        /// gives false.
        /// </summary>
        private bool GraphAxisHasDataPoints(int axisIndex, byte fileIndex)
        {
            bool res = false;
            ChannelID chID = null;
            ChannelID chYID = null;
            if (XChannelID != null)
            {
                chID = new ChannelID(XChannelID);
            }
            if (YChannelIDs[axisIndex] != null)
            {
                chYID = new ChannelID(YChannelIDs[axisIndex]);
            }
            if (chID != null && chYID != null)
            {
                // FileIndex is set on the ChannelID objects built here from XChannelID and
                // YChannelIDs, so each check reads that one file.
                chID.FileIndex = fileIndex;
                chYID.FileIndex = fileIndex;
                if (ChannelManager.IsAvailable(chID) &&
                   ChannelManager.IsAvailable(chYID) &&
                   ChannelManager.GetChannelNumSamples(chID) > 0
                   && ChannelManager.GetChannelNumSamples(chYID) > 0)
                {
                    res = true;
                }
            }
            else if (chYID != null)
            {
                chYID.FileIndex = fileIndex;
                if (ChannelManager.IsAvailable(chYID) &&
                  ChannelManager.GetChannelNumSamples(chYID) > 0)
                {
                    res = true;
                }
            }
            return res;
        }

        /// <summary>
        /// Pairs the two Y channels onto axis IDs 2g and 2g+1. Example: specificGraph 1 sets axes 2
        /// and 3, and -1 sets every graph.
        /// </summary>
        public void SetFreshDefaultAxesPowerTorqueSpeed(int specificGraph = -1)
        {
            ChannelID ch = new ChannelID(SourceTypeID.Computed,
                                                       0x00,
                                                       0x7006u,
                                                       ChannelTypeID.ScalarSlowFloat,
                                                       0xFF);
            ChannelID ch1 = new ChannelID(SourceTypeID.Computed,
                                                      0x00,
                                                      0x7008u,
                                                      ChannelTypeID.ScalarSlowDouble,
                                                      0xFF);
            ChannelID ch2 = new ChannelID(SourceTypeID.Computed,
                                                      0x00,
                                                      0x7002u,
                                                      ChannelTypeID.ScalarSlowInt,
                                                      0xFF);
            // The X channel is set in every case, including when specificGraph is neither -1 nor
            // in 0..2.
            SetXChannel(ch2);
            if (specificGraph == -1)
            {
                for (int gr = 0; gr < NumGraphs; gr++)
                {
                    SetYChannel(gr * 2, ch);
                    SetYChannel(gr * 2 + 1, ch1);
                }
            }
            else if (specificGraph >= 0 && specificGraph <= 2)
            {
                SetYChannel(specificGraph * 2, ch);
                SetYChannel(specificGraph * 2 + 1, ch1);
            }
        }

        /// <summary>
        /// Acts only when exactly one file index is in use. The &amp;&amp; chain checks the axes in
        /// order and stops at the first axis with data or where numGraphs is too small.
        /// AddAfrReferenceLine is then called.
        /// </summary>
        private void SmartSelectDefaultAxesChannels()
        {
            List<byte> indices = ChannelManager.GetUsedFileIndexes();
            if (indices.Count == 1)
            {
                if (YChannelIDs[0] == null || YChannelIDs[1] == null)
                {
                    if (!GraphAxisHasDataPoints(1, indices.First()) && numGraphs > 1 && !GraphAxisHasDataPoints(2, indices.First()) && !GraphAxisHasDataPoints(3, indices.First()) && numGraphs > 2 && !GraphAxisHasDataPoints(4, indices.First()))
                    {
                        GraphAxisHasDataPoints(5, indices.First());
                    }
                }
                AddAfrReferenceLine();
            }
        }

        /// <summary>
        /// The clear, size and axis setup run before any labels or data are written. Every axis ID
        /// from 0 to 2*numGraphs-1 gets data for each visible file, even when its Y channel is
        /// null. The cursor and table annotations are drawn only after all labels and data are in
        /// place.
        /// </summary>
        public void PutChannelsOnGraph()
        {
            PutLogEventsOnGraph();
            ClearGraphPoints();
            SetNumGraphPoints();
            SetupGraphAxes();


            // clear old AFR markers/reference
            Graph.PeAnnotation.Line.YAxis.Clear();
            // The marker count is reset together with clearing the Y-axis line annotations, so
            // this rebuild counts from zero.
            airFuelMarkerCount = 0;

            List<byte> indices = ChannelManager.GetUsedFileIndexes();

            // set channels
            Graph.XaxisIsTime = false;
            Graph.TimeUnitsText = string.Empty;

            string ChannelName = string.Empty;

            // The X label is left as it was when there is no X channel or no name is found for it.
            if (XChannelID != null)
            {
                ChannelName = ChannelManager.FindChannelName(XChannelID);
                if (ChannelName != null)
                {
                    Graph.PeString.XAxisLabel = ChannelName;
                }
            }

            DateTime setChannelsTimer = HighAccuracyTimer.Now;
            for (int axisID = 0; axisID < 2 * numGraphs; ++axisID)
            {
                ChannelID yChannel = YChannelIDs[axisID];
                if (yChannel != null)
                {
                    ChannelName = ChannelManager.FindChannelName(yChannel);

                    // account for null
                    if (ChannelName == null)
                    {
                        ChannelName = "None".Localize();
                    }

                    // set axis names
                    bool isRightSide = false;
                    // Maps the axis ID to a working axis and sets isRightSide, which chooses
                    // between the right and left Y label.
                    int workingAxis = CalculateWorkingAxisFromAxisID(axisID, ref isRightSide);
                    Graph.PeGrid.WorkingAxis = workingAxis;
                    if (isRightSide)
                    {
                        Graph.PeString.RYAxisLabel = ChannelName;
                    }
                    else
                    {
                        Graph.PeString.YAxisLabel = ChannelName;
                    }
                }
                // add data points for each log file
                foreach (byte fileIndex in indices)
                {
                    // Files marked hidden get no data. The full indices list is still passed on.
                    if (ChannelManager.GetFileIsHidden(fileIndex)) continue;
                    PutFileAxisOnGraph(axisID, fileIndex, indices);
                }
            }

            // Elapsed milliseconds for the channel loop.
            double drawTime = (HighAccuracyTimer.Now - setChannelsTimer).TotalMilliseconds;

            if (ChannelManager.GetFirstSelectedFileIndex() != 255)
            {
                CreateGraphSubsetIndexList();
            }


            // set empty labels to None
            for (int g = 0; g < numGraphs; g++)
            {
                // Labels that are blank or only whitespace, such as on axes without a channel, get
                // the localized "None".
                Graph.PeGrid.WorkingAxis = g;
                if (string.IsNullOrEmpty(Graph.PeString.YAxisLabel.Trim()))
                {
                    Graph.PeString.YAxisLabel = "None".Localize();
                }
                if (string.IsNullOrEmpty(Graph.PeString.RYAxisLabel.Trim()))
                {
                    Graph.PeString.RYAxisLabel = "None".Localize();
                }
            }
            
            Graph.CustomGraphDrawCursor();
            BuildTableAnnotations();
            
            Graph.PeFunction.ReinitializeResetImage();

            try
            {
                // A failure during refresh is logged rather than thrown to the caller.
                Graph.Refresh();
            }
            catch (Exception ex)
            { 
                Logger.Error(ex.Message, Logger.GetString(ex));
            }
        }

        /// <summary>
        /// Gives axisIndex*(count+1) plus the file's position in the used-index list. Example: with
        /// 3 files, the file at position 2 on axis 1 gives 1*3 + 2 + 1 = 6. A file not in the list
        /// has position -1.
        /// </summary>
        private int GetPeGraphSubsetIndex(int axisIndex, byte fileIndex)
        {
            List<byte> indices = ChannelManager.GetUsedFileIndexes();
            return (axisIndex * indices.Count) + indices.IndexOf(fileIndex) + axisIndex;
        }
        #endregion
    }
}
