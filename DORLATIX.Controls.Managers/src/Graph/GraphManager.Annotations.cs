/*
 * Fills the chart's annotation tables, one per graph, with a row for each visible log file. Each
 * row holds the run name, title, test conditions, colour markers and, for each axis, max, min,
 * average and area-under-curve text. BuildTableAnnotations walks the graphs, selects each table
 * through Table.Working, and for every visible file calls DisplayAxisMaxValueAnnotations and
 * DisplayAxisAucAnnotations on the graph's left (even) and right (odd) axis. Statistics come from
 * the precomputed axisValues, or are recomputed from the plotted points inside the current axis
 * bounds when DisplayLocalMaxValues is set. The X position of each maximum goes into
 * maxAxisXValues, and condition text is read through four shared channel IDs whose FileIndex is
 * pointed at the file first.
 */
using DORLATIX.Channels;
using DORLATIX.Channels.Calculated;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Graph;
using DORLATIX.Diagnostics;
using DORLATIX.Files.AxisTemplate;
using DORLATIX.Files.LogFiles;
using DORLATIX.Localization;
using Gigasoft.ProEssentials;
using Gigasoft.ProEssentials.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
namespace DORLATIX.Controls.Managers.Graph;

public partial class GraphManager : INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// Writes the max, min and average cells for one axis and one table row. Left-axis cells are
    /// columns 4, 5 and 6; right-axis cells are 9, 10 and 11. Returns true when it wrote either
    /// values or "---" placeholders, and false when it only blanked the cells. showPlaceholder is
    /// true when some visible file has data on this axis, so a file without data still gets aligned
    /// "---" text.
    /// </summary>
    private bool DisplayAxisMaxValueAnnotations(int axisIdx, int graphIndex, byte fileIndex, int rowIdx, bool showPlaceholder)
    {
        string maxLabel = Extensions.Localize("Max");
        string minLabel = Extensions.Localize("Min");
        string avgLabel = Extensions.Localize("Avg");
        string atLabel = Extensions.Localize("At");
        string noValue = "---";
        bool result = false;
        string channelName = null;
        string xName = Extensions.Localize("Time");
        // Axes come in pairs per graph, 2i on the left and 2i+1 on the right, so an odd index
        // marks a right axis.
        bool isRightAxis = axisIdx % 2 != 0;
        // Statistics are written only when at least one of them is switched on and the axis has a
        // Y channel that is neither digital nor text. Every other case falls through to the final
        // else, which blanks all three cells.
        if ((DisplayMaxValues || DisplayMinValues || DisplayAvgValues) && YChannelIDs[axisIdx] != null && YChannelIDs[axisIdx].ChannelType != ChannelTypeID.Digital && YChannelIDs[axisIdx].ChannelType != ChannelTypeID.Text)
        {
            ChannelID channelID = YChannelIDs[axisIdx];
            channelID.FileIndex = fileIndex;
            // When the normal lookup fails, the name falls back to GetNameFromSupported. In both
            // cases a user-calculated channel is shown wrapped in parentheses after a superscript
            // plus.
            if (ChannelManager.TryGetChannelName(YChannelIDs[axisIdx], ref channelName))
            {
                if (channelID != null && channelID.SourceType == SourceTypeID.UserCalculation)
                {
                    channelName = $"⁺({channelName})";
                }
            }
            else
            {
                channelName = YChannelIDs[axisIdx].GetNameFromSupported();
                if (YChannelIDs[axisIdx] != null && YChannelIDs[axisIdx].SourceType == SourceTypeID.UserCalculation)
                {
                    channelName = $"⁺({channelName})";
                }
            }
            // The X label keeps the localized "Time" unless an X channel is set and its name can
            // be resolved.
            if (XChannelID != null && ChannelManager.TryGetChannelNameWithSupportedFallback(XChannelID, out var s))
            {
                xName = s;
            }
            // Values are computed only when this file's Y channel is available and has at least
            // one sample. Otherwise the placeholder or blank branches below are used.
            if (axisValues[axisIdx][fileIndex].YChannel.IsAvailable() && ChannelManager.GetChannelNumSamples(axisValues[axisIdx][fileIndex].YChannel) > 0)
            {
                // These defaults are the whole-channel statistics already stored in axisValues for
                // this axis and file.
                double xAtMax = axisValues[axisIdx][fileIndex].XatYMax;
                double maxY = axisValues[axisIdx][fileIndex].YMax;
                double xAtMin = axisValues[axisIdx][fileIndex].XatYMin;
                double minY = axisValues[axisIdx][fileIndex].YMin;
                double averageY = axisValues[axisIdx][fileIndex].AverageY;
                // Local mode replaces the defaults with statistics over only the points visible in
                // the current zoom. Sentinels mark "nothing found": maxY starts at
                // double.MinValue, and minY, both X positions and the average start at
                // double.MaxValue.
                if (DisplayLocalMaxValues)
                {
                    xAtMax = double.MaxValue;
                    maxY = double.MinValue;
                    xAtMin = double.MaxValue;
                    minY = double.MaxValue;
                    averageY = double.MaxValue;
                    double sumY = 0.0;
                    int pointCount = 0;
                    // The subset index selects this axis and file's series in the plot's Yii and
                    // Xii arrays. The loop runs over every point slot of the plot.
                    int peGraphSubsetIndex = GetPeGraphSubsetIndex(axisIdx, fileIndex);
                    DateTime timeZero = new DateTime(1, 1, 1);
                    for (int i = 0; i < Graph.PeData.Points; i++)
                    {
                        double y = Graph.PeData.Yii[peGraphSubsetIndex, i];
                        // A Y of double.MaxValue is treated as an empty point slot and skipped.
                        if (y == double.MaxValue)
                        {
                            continue;
                        }
                        if (XChannelID != null)
                        {
                            if (!axisValues[axisIdx][fileIndex].XChannel.IsAvailable())
                            {
                                continue;
                            }
                            double x = Graph.PeData.Xii[peGraphSubsetIndex, i];
                            // The X range always comes from the first graph's bounds
                            // (AxisBounds[0]), while the Y range comes from this graph. Both
                            // comparisons are strict, so a point lying exactly on a bound is not
                            // counted.
                            if (!(x > Graph.AxisBounds[0].MinX) || !(x < Graph.AxisBounds[0].MaxX))
                            {
                                continue;
                            }
                            // A right-axis series is checked against the right Y bounds (MinRY and
                            // MaxRY), and a left-axis series against MinY and MaxY.
                            if (isRightAxis)
                            {
                                if (y > Graph.AxisBounds[graphIndex].MinRY && y < Graph.AxisBounds[graphIndex].MaxRY)
                                {
                                    sumY += y;
                                    pointCount++;
                                    // Because the test is a strict greater-than, the first point
                                    // reaching the maximum keeps its X. A later equal value does
                                    // not move xAtMax, and the same holds for the minimum.
                                    if (y > maxY)
                                    {
                                        xAtMax = x;
                                        maxY = y;
                                    }
                                    if (y < minY)
                                    {
                                        xAtMin = x;
                                        minY = y;
                                    }
                                }
                            }
                            else if (y > Graph.AxisBounds[graphIndex].MinY && y < Graph.AxisBounds[graphIndex].MaxY)
                            {
                                sumY += y;
                                pointCount++;
                                if (y > maxY)
                                {
                                    xAtMax = x;
                                    maxY = y;
                                }
                                if (y < minY)
                                {
                                    xAtMin = x;
                                    minY = y;
                                }
                            }
                        }
                        else if (i < ChannelManager.GetChannelNumSamples(axisValues[axisIdx][fileIndex].YChannel))
                        {
                            Sample channelSampleAtIndex = ChannelManager.GetChannelSampleAtIndex(axisValues[axisIdx][fileIndex].YChannel, i);
                            if (channelSampleAtIndex.IsValid())
                            {
                                // Time is taken as elapsed seconds since DateTime(1,1,1), then
                                // converted to the selected time unit so it matches the X-axis
                                // bounds.
                                TimeSpan timeSpan = channelSampleAtIndex.Time - timeZero;
                                double sampleTime = timeSpan.TotalSeconds;
                                sampleTime = UnitsManager.ConvertToSelected(Unit.Time.seconds, sampleTime);
                                if (sampleTime > Graph.AxisBounds[0].MinX && sampleTime < Graph.AxisBounds[0].MaxX)
                                {
                                    if (isRightAxis)
                                    {
                                        if (y > Graph.AxisBounds[graphIndex].MinRY && y < Graph.AxisBounds[graphIndex].MaxRY)
                                        {
                                            sumY += y;
                                            pointCount++;
                                            if (y > maxY)
                                            {
                                                maxY = y;
                                                xAtMax = sampleTime;
                                            }
                                            if (y < minY)
                                            {
                                                xAtMin = sampleTime;
                                                minY = y;
                                            }
                                        }
                                    }
                                    else if (y > Graph.AxisBounds[graphIndex].MinY && y < Graph.AxisBounds[graphIndex].MaxY)
                                    {
                                        sumY += y;
                                        pointCount++;
                                        if (y > maxY)
                                        {
                                            maxY = y;
                                            xAtMax = sampleTime;
                                        }
                                        if (y < minY)
                                        {
                                            xAtMin = sampleTime;
                                            minY = y;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // When no point falls inside the bounds, pointCount stays 0 and averageY keeps
                    // its double.MaxValue sentinel. For example, in-range values 2, 5 and 3 give a
                    // sum of 10, a count of 3 and an average of about 3.33.
                    if (pointCount != 0)
                    {
                        averageY = sumY / pointCount;
                    }
                }
                // With AnnotationPrecision 2 the format is "F2", so a value of 3.14159 rounds and
                // prints as "3.14".
                string format = "F" + AnnotationPrecision.ToString();
                string maxText = Math.Round(maxY, AnnotationPrecision).ToString(format);
                // A maxY still at double.MinValue means no point was in range. It is switched to
                // double.MaxValue so the check further down swaps in the short no-value text.
                if (maxY == double.MinValue)
                {
                    maxY = double.MaxValue;
                    maxText = "---";
                }
                string xAtMaxText = Math.Round(xAtMax, AnnotationPrecision).ToString(format);
                string minText = Math.Round(minY, AnnotationPrecision).ToString(format);
                if (minY == double.MinValue)
                {
                    minY = double.MaxValue;
                    minText = "---";
                }
                string xAtMinText = Math.Round(xAtMin, AnnotationPrecision).ToString(format);
                string averageText = Math.Round(averageY, AnnotationPrecision).ToString(format);
                // The average sentinel double.MaxValue means nothing was averaged, so its text
                // becomes "---".
                if (averageY == double.MaxValue)
                {
                    averageText = "---";
                }
                // maxAxisXValues keeps left-axis positions in columns 0 to 2 and right-axis
                // positions in columns 3 to 5, at graphIndex plus this offset.
                int xValuesColumnOffset = 0;
                if (axisIdx % 2 != 0)
                {
                    xValuesColumnOffset = 3;
                }
                // A sentinel X means no maximum was found. NaN is stored in maxAxisXValues instead
                // of the sentinel so the position reads as missing.
                if (xAtMax == double.MaxValue || xAtMax == double.MinValue)
                {
                    xAtMaxText = "---";
                    maxAxisXValues[rowIdx, graphIndex + xValuesColumnOffset] = double.NaN;
                }
                else
                {
                    maxAxisXValues[rowIdx, graphIndex + xValuesColumnOffset] = xAtMax;
                }
                if (xAtMin == double.MaxValue || xAtMin == double.MinValue)
                {
                    xAtMinText = "---";
                }
                if (DisplayMaxValues)
                {
                    int maxColumn = 4;
                    if (isRightAxis)
                    {
                        maxColumn = 9;
                    }
                    string maxSeparator = "  ";
                    // The separator adds a comma only when a min or average cell follows on the
                    // same row.
                    if (DisplayMinValues || DisplayAvgValues)
                    {
                        maxSeparator = ",  ";
                    }
                    Graph.PeAnnotation.Table.Text[rowIdx, maxColumn] = $"{maxLabel} {channelName} = {maxText} {atLabel} {xName} = {xAtMaxText}{maxSeparator}";
                    // When the maximum or its position is missing, the full text is replaced by
                    // the short form without the "at X" part.
                    if (xAtMax == double.MaxValue || maxY == double.MaxValue)
                    {
                        Graph.PeAnnotation.Table.Text[rowIdx, maxColumn] = $"{maxLabel} {channelName} = {noValue}{maxSeparator}";
                    }
                }
                else
                {
                    int maxColumn = 4;
                    if (isRightAxis)
                    {
                        maxColumn = 9;
                    }
                    Graph.PeAnnotation.Table.Text[rowIdx, maxColumn] = "";
                }
                if (DisplayMinValues)
                {
                    int minColumn = 5;
                    if (isRightAxis)
                    {
                        minColumn = 10;
                    }
                    string minSeparator = "  ";
                    // The min cell gets a trailing comma only when an average cell follows it.
                    if (DisplayAvgValues)
                    {
                        minSeparator = ",  ";
                    }
                    Graph.PeAnnotation.Table.Text[rowIdx, minColumn] = $"{minLabel} {channelName} = {minText} {atLabel} {xName} = {xAtMinText}{minSeparator}";
                    if (xAtMin == double.MaxValue || minY == double.MaxValue)
                    {
                        Graph.PeAnnotation.Table.Text[rowIdx, minColumn] = $"{minLabel} {channelName} = {noValue}{minSeparator}";
                    }
                }
                else
                {
                    int minColumn = 5;
                    if (isRightAxis)
                    {
                        minColumn = 10;
                    }
                    Graph.PeAnnotation.Table.Text[rowIdx, minColumn] = "";
                }
                if (DisplayAvgValues)
                {
                    int avgColumn = 6;
                    if (isRightAxis)
                    {
                        avgColumn = 11;
                    }
                    Graph.PeAnnotation.Table.Text[rowIdx, avgColumn] = avgLabel + " " + channelName + " = " + averageText + " ";
                    // The average cell falls back to the no-value text under the same condition as
                    // the minimum cell, that is, when the minimum or its position is missing.
                    if (xAtMin == double.MaxValue || minY == double.MaxValue)
                    {
                        Graph.PeAnnotation.Table.Text[rowIdx, avgColumn] = $"{avgLabel} {channelName} = {noValue} {" "}";
                    }
                }
                else
                {
                    int avgColumn = 6;
                    if (isRightAxis)
                    {
                        avgColumn = 11;
                    }
                    Graph.PeAnnotation.Table.Text[rowIdx, avgColumn] = "";
                }
                result = true;
            }
            else if (showPlaceholder)
            {
                int column = 4;
                if (isRightAxis)
                {
                    column = 9;
                }
                if (DisplayMaxValues)
                {
                    Graph.PeAnnotation.Table.Text[rowIdx, column] = $"{maxLabel} {channelName} = {noValue} {" "}";
                }
                else
                {
                    Graph.PeAnnotation.Table.Text[rowIdx, column] = " ";
                }
                column = 5;
                if (isRightAxis)
                {
                    column = 10;
                }
                if (DisplayMinValues)
                {
                    Graph.PeAnnotation.Table.Text[rowIdx, column] = $"{minLabel} {channelName} = {noValue} {" "}";
                }
                else
                {
                    Graph.PeAnnotation.Table.Text[rowIdx, column] = " ";
                }
                column = 6;
                if (isRightAxis)
                {
                    column = 11;
                }
                if (DisplayAvgValues)
                {
                    Graph.PeAnnotation.Table.Text[rowIdx, column] = $"{avgLabel} {channelName} = {noValue}{" "}";
                }
                else
                {
                    Graph.PeAnnotation.Table.Text[rowIdx, column] = " ";
                }
                result = true;
            }
            else
            {
                int column = 4;
                if (isRightAxis)
                {
                    column = 9;
                }
                Graph.PeAnnotation.Table.Text[rowIdx, column] = "";
                column = 5;
                if (isRightAxis)
                {
                    column = 10;
                }
                Graph.PeAnnotation.Table.Text[rowIdx, column] = " ";
                column = 6;
                if (isRightAxis)
                {
                    column = 11;
                }
                Graph.PeAnnotation.Table.Text[rowIdx, column] = " ";
            }
        }
        else
        {
            int column = 4;
            if (isRightAxis)
            {
                column = 9;
            }
            Graph.PeAnnotation.Table.Text[rowIdx, column] = "";
            column = 5;
            if (isRightAxis)
            {
                column = 10;
            }
            Graph.PeAnnotation.Table.Text[rowIdx, column] = "";
            column = 6;
            if (isRightAxis)
            {
                column = 11;
            }
            Graph.PeAnnotation.Table.Text[rowIdx, column] = "";
        }
        return result;
    }

    /// <summary>
    /// Writes the area-under-curve cell for one axis into column aucCol. The caller passes 7 for
    /// the left axis and 12 for the right. It returns true whenever DisplayAuc is on and the axis
    /// has a Y channel, even when the channel is unavailable and "---" is shown. When DisplayAuc is
    /// off, it writes nothing and returns false.
    /// </summary>
    private bool DisplayAxisAucAnnotations(int axisIdx, byte fileIndex, int rowIdx, int aucCol)
    {
        bool result = false;
        if (DisplayAuc)
        {
            if (YChannelIDs[axisIdx] != null)
            {
                result = true;
                if (axisValues[axisIdx][fileIndex].YChannel.IsAvailable())
                {
                    // The AUC is always rounded and printed with two decimals, independent of
                    // AnnotationPrecision; for example 12.3456 prints as "12.35".
                    string aucText = Math.Round(axisValues[axisIdx][fileIndex].Auc, 2).ToString("F2");
                    Graph.PeAnnotation.Table.Text[rowIdx, aucCol] = $"{Extensions.Localize("AUC")}: {aucText}{" "}";
                }
                else
                {
                    Graph.PeAnnotation.Table.Text[rowIdx, aucCol] = $"{Extensions.Localize("AUC")}: ---{" "}";
                }
            }
            else
            {
                Graph.PeAnnotation.Table.Text[rowIdx, aucCol] = "";
            }
        }
        return result;
    }

    /// <summary>
    /// Rebuilds every graph's annotation table. Each visible file gets one row with 13 columns: 0
    /// run name, 1 title, 2 conditions, 3 left colour line, 4 to 7 left max, min, average and AUC,
    /// 8 right colour line, 9 to 12 right max, min, average and AUC. It does nothing while the
    /// channel list is changing.
    /// </summary>
    public void BuildTableAnnotations()
    {
        if (ChannelManager.ChannelListChanging)
        {
            return;
        }
        Graph.PeLegend.SimplePoint = true;
        // Only files that are not hidden get a row; visibleFiles order sets the row order.
        List<byte> visibleFiles = new List<byte>();
        if (OpenLogs != null && OpenLogs.Count > 0)
        {
            foreach (BaseLogfile openLog in OpenLogs)
            {
                if (!ChannelManager.GetFileIsHidden(openLog.FileIndex))
                {
                    visibleFiles.Add(openLog.FileIndex);
                }
            }
            // The highest visible file index decides how many first-dimension slots maxAxisXValues
            // needs.
            int highestFileIndex = 0;
            foreach (byte fileIndex in visibleFiles)
            {
                if (fileIndex > highestFileIndex)
                {
                    highestFileIndex = fileIndex;
                }
            }
            // maxAxisXValues is indexed by file index, not by row, so its first dimension is the
            // highest visible index plus one. For example, visible files 0 and 3 need four rows.
            // It is reallocated only when the highest visible index plus one differs from its
            // current length.
            if (highestFileIndex + 1 != maxAxisXValues.GetLength(0))
            {
                maxAxisXValues = new double[highestFileIndex + 1, 6];
            }
        }
        Graph.PeLegend.SimplePoint = true;
        // Tables 0, 1 and 2 are hidden first. The loop then shows each graph's table again only if
        // that table gets content.
        Graph.PeAnnotation.Table.Working = 0;
        Graph.PeAnnotation.Table.Show = false;
        Graph.PeAnnotation.Table.Working = 1;
        Graph.PeAnnotation.Table.Show = false;
        Graph.PeAnnotation.Table.Working = 2;
        Graph.PeAnnotation.Table.Show = false;
        // Each graph is built inside its own try block, so an exception is logged and the
        // remaining graphs are still processed.
        for (int i = 0; i < numGraphs; i++)
        {
            try
            {
                // The working axis and working table must both be set to graph i before any table
                // property is written, because every write below applies to the selected table.
                Graph.PeGrid.WorkingAxis = i;
                Graph.PeAnnotation.Table.Working = i;
                Graph.PeAnnotation.Table.Moveable = TAMoveable.BothHome;
                Graph.PeAnnotation.Table.Columns = 13;
                Graph.PeAnnotation.Table.Rows = visibleFiles.Count;
                Graph.PeAnnotation.Table.BackColor = Color.White;
                bool tableHasContent = false;
                if (UpdateDisplayNothing())
                {
                    Graph.PeAnnotation.Table.Show = false;
                }
                else
                {
                    // leftAxisIdx is this graph's left axis and rightAxisIdx its right axis.
                    int leftAxisIdx = i * 2;
                    int rightAxisIdx = i * 2 + 1;
                    int row = 0;
                    // First pass: an axis counts as having data when any visible file has an
                    // available Y channel with samples for it. That result becomes the placeholder
                    // flag for every row.
                    bool leftAxisHasData = false;
                    bool rightAxisHasData = false;
                    foreach (byte fileIndex in visibleFiles)
                    {
                        if ((DisplayMaxValues || DisplayMinValues || DisplayAvgValues) && YChannelIDs[leftAxisIdx] != null && axisValues[leftAxisIdx][fileIndex].YChannel.IsAvailable() && ChannelManager.GetChannelNumSamples(axisValues[leftAxisIdx][fileIndex].YChannel) > 0)
                        {
                            leftAxisHasData = true;
                        }
                        if ((DisplayMaxValues || DisplayMinValues || DisplayAvgValues) && YChannelIDs[rightAxisIdx] != null && axisValues[rightAxisIdx][fileIndex].YChannel.IsAvailable() && ChannelManager.GetChannelNumSamples(axisValues[rightAxisIdx][fileIndex].YChannel) > 0)
                        {
                            rightAxisHasData = true;
                        }
                    }
                    foreach (byte fileIndex in visibleFiles)
                    {
                        // The stored maximum positions for this graph's left and right axis are
                        // reset to the double.MaxValue sentinel for each visible file before the
                        // row is filled.
                        maxAxisXValues[fileIndex, i] = double.MaxValue;
                        maxAxisXValues[fileIndex, i + 3] = double.MaxValue;
                        // Hot spots are enabled on columns 0 to 11 of the row. The right AUC
                        // column, 12, is not included.
                        for (int j = 0; j < 12; j++)
                        {
                            Graph.PeAnnotation.Table.HotSpot[row, j] = true;
                        }
                        string runName = null;
                        if (DisplayRunName)
                        {
                            tableHasContent = true;
                            string fileNameFromIndex = ChannelManager.GetFileNameFromIndex(fileIndex);
                            if (fileNameFromIndex != null)
                            {
                                runName = Path.GetFileName(fileNameFromIndex);
                            }
                            else
                            {
                                // A file index with no known file name gets a fixed fallback name.
                                runName = "UNKNOWN.wp8*";
                            }
                        }
                        else
                        {
                            runName = "";
                        }
                        Graph.PeAnnotation.Table.Text[row, 0] = runName + " ";
                        string title = null;
                        if (DisplayTitle)
                        {
                            tableHasContent = true;
                            // The title is read from OpenLogs at position fileIndex, so that
                            // list's order is taken to match file indexes.
                            title = OpenLogs[fileIndex].Title;
                        }
                        else
                        {
                            title = "";
                        }
                        Graph.PeAnnotation.Table.Text[row, 1] = title + " ";
                        string conditions = null;
                        if (DisplayConditions)
                        {
                            // The shared condition channel IDs are pointed at this file before
                            // each availability check and value read.
                            temp1Chan.FileIndex = fileIndex;
                            pressureChan.FileIndex = fileIndex;
                            humidityChan.FileIndex = fileIndex;
                            correctionChan.FileIndex = fileIndex;
                            // Setting Length and Capacity to 0 empties the shared builder so no
                            // text carries over from the previous row.
                            annotationBuilder.Length = 0;
                            annotationBuilder.Capacity = 0;
                            string unitAbbreviation = null;
                            // The leading ": " separates the conditions from a run name or title
                            // shown in the columns before them.
                            if (DisplayRunName || DisplayTitle)
                            {
                                annotationBuilder.Append(": ");
                            }
                            if (ChannelManager.IsAvailable(temp1Chan))
                            {
                                annotationBuilder.Append(makeConditionString(temp1Chan));
                                unitAbbreviation = UnitsManager.GetSelectedUnit(UnitType.Temperature).Abbreviation;
                                annotationBuilder.Append(unitAbbreviation);
                                annotationBuilder.Append(", ");
                                tableHasContent = true;
                            }
                            if (ChannelManager.IsAvailable(pressureChan))
                            {
                                annotationBuilder.Append(makeConditionString(pressureChan));
                                unitAbbreviation = UnitsManager.GetSelectedUnit(UnitType.Pressure).Abbreviation;
                                annotationBuilder.Append(unitAbbreviation);
                                annotationBuilder.Append(", ");
                                tableHasContent = true;
                            }
                            if (ChannelManager.IsAvailable(humidityChan))
                            {
                                annotationBuilder.Append(Extensions.Localize("Humidity"));
                                annotationBuilder.Append(": ");
                                annotationBuilder.Append(makeConditionString(humidityChan));
                                unitAbbreviation = UnitsManager.GetSelectedUnit(UnitType.Percent).Abbreviation;
                                annotationBuilder.Append(unitAbbreviation);
                                annotationBuilder.Append(", ");
                                tableHasContent = true;
                            }
                            // The correction factor is appended with a colon and no space, and
                            // ends the text with two spaces. The other conditions end with ", ".
                            if (ChannelManager.IsAvailable(correctionChan))
                            {
                                annotationBuilder.Append(ChannelCalculatorManager.GetCorrectionFactorString());
                                annotationBuilder.Append(":");
                                annotationBuilder.Append(makeConditionString(correctionChan));
                                annotationBuilder.Append("  ");
                                tableHasContent = true;
                            }
                            conditions = annotationBuilder.ToString();
                        }
                        else
                        {
                            conditions = "";
                        }
                        Graph.PeAnnotation.Table.Text[row, 2] = conditions + " ";
                        // Both axes are filled for this row; leftAxisHasData and rightAxisHasData decide whether a
                        // missing value shows as a placeholder.
                        bool leftHasValues = DisplayAxisMaxValueAnnotations(leftAxisIdx, i, fileIndex, row, leftAxisHasData);
                        bool rightHasValues = DisplayAxisMaxValueAnnotations(rightAxisIdx, i, fileIndex, row, rightAxisHasData);
                        if (leftHasValues || rightHasValues)
                        {
                            tableHasContent = true;
                        }
                        bool leftHasAuc = false;
                        bool rightHasAuc = false;
                        if (DisplayAuc)
                        {
                            leftHasAuc = DisplayAxisAucAnnotations(leftAxisIdx, fileIndex, row, 7);
                            rightHasAuc = DisplayAxisAucAnnotations(rightAxisIdx, fileIndex, row, 12);
                            if (leftHasAuc || rightHasAuc)
                            {
                                tableHasContent = true;
                            }
                        }
                        else
                        {
                            Graph.PeAnnotation.Table.Text[row, 7] = "";
                            Graph.PeAnnotation.Table.Text[row, 12] = "";
                        }
                        bool showsStatistics = DisplayMaxValues || DisplayMinValues || DisplayAvgValues;
                        // The left colour line is drawn when the row shows anything for the left
                        // axis or any general column. It is left out when only the right axis has
                        // values or AUC.
                        if (((showsStatistics && leftHasValues) || leftHasAuc || DisplayRunName || DisplayTitle || conditions != "") && (leftHasValues || leftHasAuc || !(rightHasValues || rightHasAuc)))
                        {
                            Graph.PeAnnotation.Table.Type[row, 3] = LegendAnnotationType.ColorLine;
                            Graph.PeAnnotation.Table.Color[row, 3] = GetLeftAxisColor(fileIndex);
                        }
                        else
                        {
                            Graph.PeAnnotation.Table.Type[row, 3] = LegendAnnotationType.Empty;
                        }
                        // The right colour line appears only when the right axis shows statistics
                        // or AUC.
                        if ((showsStatistics && rightHasValues) || rightHasAuc)
                        {
                            Graph.PeAnnotation.Table.Type[row, 8] = LegendAnnotationType.ColorLine;
                            Graph.PeAnnotation.Table.Color[row, 8] = GetRightAxisColor(fileIndex);
                        }
                        else
                        {
                            Graph.PeAnnotation.Table.Type[row, 8] = LegendAnnotationType.Empty;
                        }
                        row++;
                    }
                    // The table is shown once all rows are written. The check below hides it again
                    // when nothing visible was produced.
                    Graph.PeAnnotation.Table.Show = true;
                }
                // tableHasContent stays false when no row produced anything visible, so the table for this
                // graph is hidden.
                if (!tableHasContent)
                {
                    Graph.PeAnnotation.Table.Show = false;
                }
                // Runs for every graph after its table is built, including when the table is
                // hidden.
                ensureCurrentTableAnnotationBounds();
            }
            catch (Exception ex)
            {
                Logger.Error("Error building table annotation!", Logger.GetString(ex));
            }
        }
    }

    /// <summary>
    /// Builds the same condition text as the conditions column for one file, but in a fresh
    /// StringBuilder. The correction factor ends without trailing spaces. It leaves the four shared
    /// condition channel IDs pointing at fileIndex.
    /// </summary>
    public string BuildConditionsString(byte fileIndex)
    {
        StringBuilder stringBuilder = new StringBuilder();
        temp1Chan.FileIndex = fileIndex;
        pressureChan.FileIndex = fileIndex;
        humidityChan.FileIndex = fileIndex;
        correctionChan.FileIndex = fileIndex;
        stringBuilder.Length = 0;
        stringBuilder.Capacity = 0;
        string unitAbbreviation = null;
        // The leading ": " depends on the current DisplayRunName and DisplayTitle settings,
        // exactly as in the table column.
        if (DisplayRunName || DisplayTitle)
        {
            stringBuilder.Append(": ");
        }
        if (ChannelManager.IsAvailable(temp1Chan))
        {
            stringBuilder.Append(makeConditionString(temp1Chan));
            unitAbbreviation = UnitsManager.GetSelectedUnit(UnitType.Temperature).Abbreviation;
            stringBuilder.Append(unitAbbreviation);
            stringBuilder.Append(", ");
        }
        if (ChannelManager.IsAvailable(pressureChan))
        {
            stringBuilder.Append(makeConditionString(pressureChan));
            unitAbbreviation = UnitsManager.GetSelectedUnit(UnitType.Pressure).Abbreviation;
            stringBuilder.Append(unitAbbreviation);
            stringBuilder.Append(", ");
        }
        if (ChannelManager.IsAvailable(humidityChan))
        {
            stringBuilder.Append(Extensions.Localize("Humidity"));
            stringBuilder.Append(": ");
            stringBuilder.Append(makeConditionString(humidityChan));
            unitAbbreviation = UnitsManager.GetSelectedUnit(UnitType.Percent).Abbreviation;
            stringBuilder.Append(unitAbbreviation);
            stringBuilder.Append(", ");
        }
        if (ChannelManager.IsAvailable(correctionChan))
        {
            stringBuilder.Append(ChannelCalculatorManager.GetCorrectionFactorString());
            stringBuilder.Append(":");
            stringBuilder.Append(makeConditionString(correctionChan));
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Reads a channel's single-value text. Any exception is logged and turned into an empty
    /// string, so a failing channel adds only its unit and separator to the conditions text.
    /// </summary>
    private static string makeConditionString(ChannelID id)
    {
        string result = "";
        try
        {
            result = ChannelManager.GetChannelSingleValueText(id);
        }
        catch (Exception ex)
        {
            Logger.Error(ex.Message, Logger.GetString(ex));
        }
        return result;
    }
}
