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
    /// Fills the max, min and average cells for one axis of one file in table row rowIdx. Odd axis
    /// indexes are the right axis and use columns 9–11; even ones use 4–6. Returns true when the
    /// row got text worth showing, including "---" placeholders.
    /// </summary>
    private bool DisplayAxisMaxValueAnnotations(int axisIdx, int graphIndex, byte fileIndex, int rowIdx, bool showPlaceholder)
    {
        string text = Extensions.Localize("Max");
        string text2 = Extensions.Localize("Min");
        string text3 = Extensions.Localize("Avg");
        string text4 = Extensions.Localize("At");
        string text5 = "---";
        bool result = false;
        string @string = null;
        string text6 = Extensions.Localize("Time");
        // Axes come in pairs per graph (2i left, 2i+1 right), so an odd index selects the
        // right-axis columns and the right Y bounds.
        bool flag = axisIdx % 2 != 0;
        // Digital and text channels have no meaningful max, min or average, so their cells are
        // cleared in the final else.
        if ((DisplayMaxValues || DisplayMinValues || DisplayAvgValues) && YChannelIDs[axisIdx] != null && YChannelIDs[axisIdx].ChannelType != ChannelTypeID.Digital && YChannelIDs[axisIdx].ChannelType != ChannelTypeID.Text)
        {
            ChannelID channelID = YChannelIDs[axisIdx];
            // Points the channel at this file before the name lookup, so the name resolves for the
            // run being annotated.
            channelID.FileIndex = fileIndex;
            if (ChannelManager.TryGetChannelName(YChannelIDs[axisIdx], ref @string))
            {
                if (channelID != null && channelID.SourceType == SourceTypeID.UserCalculation)
                {
                    // The superscript plus marks a user-calculated channel in the label.
                    @string = $"⁺({@string})";
                }
            }
            else
            {
                @string = YChannelIDs[axisIdx].GetNameFromSupported();
                if (YChannelIDs[axisIdx] != null && YChannelIDs[axisIdx].SourceType == SourceTypeID.UserCalculation)
                {
                    @string = $"⁺({@string})";
                }
            }
            // The "At" label defaults to the localized "Time" and uses the X channel's name only
            // when one is plotted and resolves.
            if (XChannelID != null && ChannelManager.TryGetChannelNameWithSupportedFallback(XChannelID, out var s))
            {
                text6 = s;
            }
            if (axisValues[axisIdx][fileIndex].YChannel.IsAvailable() && ChannelManager.GetChannelNumSamples(axisValues[axisIdx][fileIndex].YChannel) > 0)
            {
                double num = axisValues[axisIdx][fileIndex].XatYMax;
                double num2 = axisValues[axisIdx][fileIndex].YMax;
                double num3 = axisValues[axisIdx][fileIndex].XatYMin;
                double num4 = axisValues[axisIdx][fileIndex].YMin;
                double num5 = axisValues[axisIdx][fileIndex].AverageY;
                // Local mode recomputes the statistics over only the points inside the current
                // zoomed bounds, instead of using the whole-run values in axisValues.
                if (DisplayLocalMaxValues)
                {
                    // double.MaxValue marks "no point found yet" for positions and min. The max
                    // starts at double.MinValue so the first accepted point always replaces it.
                    num = double.MaxValue;
                    num2 = double.MinValue;
                    num3 = double.MaxValue;
                    num4 = double.MaxValue;
                    num5 = double.MaxValue;
                    double num6 = 0.0;
                    int num7 = 0;
                    int peGraphSubsetIndex = GetPeGraphSubsetIndex(axisIdx, fileIndex);
                    DateTime d = new DateTime(1, 1, 1);
                    for (int i = 0; i < Graph.PeData.Points; i++)
                    {
                        double num8 = Graph.PeData.Yii[peGraphSubsetIndex, i];
                        // double.MaxValue in the plotted data is a gap with no sample, so it never
                        // counts towards the statistics.
                        if (num8 == double.MaxValue)
                        {
                            continue;
                        }
                        if (XChannelID != null)
                        {
                            if (!axisValues[axisIdx][fileIndex].XChannel.IsAvailable())
                            {
                                continue;
                            }
                            double num9 = Graph.PeData.Xii[peGraphSubsetIndex, i];
                            // The comparisons are strict, so a point lying exactly on a zoom edge
                            // is excluded. Ranges are checked against axis 0's X bounds, because X
                            // is shared.
                            if (!(num9 > Graph.AxisBounds[0].MinX) || !(num9 < Graph.AxisBounds[0].MaxX))
                            {
                                continue;
                            }
                            // A right-axis value is tested against the right Y bounds
                            // (MinRY/MaxRY) of this graph; a left-axis value uses MinY/MaxY.
                            if (flag)
                            {
                                if (num8 > Graph.AxisBounds[graphIndex].MinRY && num8 < Graph.AxisBounds[graphIndex].MaxRY)
                                {
                                    num6 += num8;
                                    num7++;
                                    if (num8 > num2)
                                    {
                                        num = num9;
                                        num2 = num8;
                                    }
                                    if (num8 < num4)
                                    {
                                        num3 = num9;
                                        num4 = num8;
                                    }
                                }
                            }
                            else if (num8 > Graph.AxisBounds[graphIndex].MinY && num8 < Graph.AxisBounds[graphIndex].MaxY)
                            {
                                num6 += num8;
                                num7++;
                                if (num8 > num2)
                                {
                                    num = num9;
                                    num2 = num8;
                                }
                                if (num8 < num4)
                                {
                                    num3 = num9;
                                    num4 = num8;
                                }
                            }
                        }
                        else if (i < ChannelManager.GetChannelNumSamples(axisValues[axisIdx][fileIndex].YChannel))
                        {
                            Sample channelSampleAtIndex = ChannelManager.GetChannelSampleAtIndex(axisValues[axisIdx][fileIndex].YChannel, i);
                            if (channelSampleAtIndex.IsValid())
                            {
                                // Subtracting DateTime(1,1,1) turns the timestamp into seconds
                                // since DateTime.MinValue. These are then converted to the
                                // selected time unit so they compare with the X bounds.
                                TimeSpan timeSpan = channelSampleAtIndex.Time - d;
                                double num10 = timeSpan.TotalSeconds;
                                num10 = UnitsManager.ConvertToSelected(Unit.Time.seconds, num10);
                                if (num10 > Graph.AxisBounds[0].MinX && num10 < Graph.AxisBounds[0].MaxX)
                                {
                                    if (flag)
                                    {
                                        if (num8 > Graph.AxisBounds[graphIndex].MinRY && num8 < Graph.AxisBounds[graphIndex].MaxRY)
                                        {
                                            num6 += num8;
                                            num7++;
                                            if (num8 > num2)
                                            {
                                                num2 = num8;
                                                num = num10;
                                            }
                                            if (num8 < num4)
                                            {
                                                num3 = num10;
                                                num4 = num8;
                                            }
                                        }
                                    }
                                    else if (num8 > Graph.AxisBounds[graphIndex].MinY && num8 < Graph.AxisBounds[graphIndex].MaxY)
                                    {
                                        num6 += num8;
                                        num7++;
                                        if (num8 > num2)
                                        {
                                            num2 = num8;
                                            num = num10;
                                        }
                                        if (num8 < num4)
                                        {
                                            num3 = num10;
                                            num4 = num8;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // With no point in range, the average keeps its double.MaxValue sentinel and
                    // is shown as "---" below.
                    if (num7 != 0)
                    {
                        num5 = num6 / num7;
                    }
                }
                // Builds a fixed-point format from the precision. For example, precision 2 gives
                // "F2", and 12.346 shows as "12.35".
                string text7 = "F" + AnnotationPrecision.ToString();
                string text8 = Math.Round(num2, AnnotationPrecision).ToString(text7);
                // A max still at double.MinValue means no point fell in range. It is switched to
                // the MaxValue sentinel so the later checks print "---".
                if (num2 == double.MinValue)
                {
                    num2 = double.MaxValue;
                    text8 = "---";
                }
                string text12 = Math.Round(num, AnnotationPrecision).ToString(text7);
                string text9 = Math.Round(num4, AnnotationPrecision).ToString(text7);
                if (num4 == double.MinValue)
                {
                    num4 = double.MaxValue;
                    text9 = "---";
                }
                string text10 = Math.Round(num3, AnnotationPrecision).ToString(text7);
                string text11 = Math.Round(num5, AnnotationPrecision).ToString(text7);
                if (num5 == double.MaxValue)
                {
                    text11 = "---";
                }
                // maxAxisXValues keeps left axes in columns 0–2 and right axes in 3–5. For
                // example, graph 1's right axis writes column 4.
                int num11 = 0;
                if (axisIdx % 2 != 0)
                {
                    num11 = 3;
                }
                // With no position found, NaN is stored instead of the sentinel, so readers of
                // maxAxisXValues can tell there is no value.
                if (num == double.MaxValue || num == double.MinValue)
                {
                    text12 = "---";
                    maxAxisXValues[rowIdx, graphIndex + num11] = double.NaN;
                }
                else
                {
                    maxAxisXValues[rowIdx, graphIndex + num11] = num;
                }
                if (num3 == double.MaxValue || num3 == double.MinValue)
                {
                    text10 = "---";
                }
                if (DisplayMaxValues)
                {
                    int num12 = 4;
                    if (flag)
                    {
                        num12 = 9;
                    }
                    // A trailing comma is added only when a min or average cell follows in the
                    // same row.
                    string value = "  ";
                    if (DisplayMinValues || DisplayAvgValues)
                    {
                        value = ",  ";
                    }
                    Graph.PeAnnotation.Table.Text[rowIdx, num12] = $"{text} {@string} = {text8} {text4} {text6} = {text12}{value}";
                    // Either sentinel remaining means no in-range point, so the whole cell becomes
                    // "Max name = ---".
                    if (num == double.MaxValue || num2 == double.MaxValue)
                    {
                        Graph.PeAnnotation.Table.Text[rowIdx, num12] = $"{text} {@string} = {text5}{value}";
                    }
                }
                else
                {
                    int num13 = 4;
                    if (flag)
                    {
                        num13 = 9;
                    }
                    Graph.PeAnnotation.Table.Text[rowIdx, num13] = "";
                }
                if (DisplayMinValues)
                {
                    int num14 = 5;
                    if (flag)
                    {
                        num14 = 10;
                    }
                    string value2 = "  ";
                    if (DisplayAvgValues)
                    {
                        value2 = ",  ";
                    }
                    Graph.PeAnnotation.Table.Text[rowIdx, num14] = $"{text2} {@string} = {text9} {text4} {text6} = {text10}{value2}";
                    if (num3 == double.MaxValue || num4 == double.MaxValue)
                    {
                        Graph.PeAnnotation.Table.Text[rowIdx, num14] = $"{text2} {@string} = {text5}{value2}";
                    }
                }
                else
                {
                    int num15 = 5;
                    if (flag)
                    {
                        num15 = 10;
                    }
                    Graph.PeAnnotation.Table.Text[rowIdx, num15] = "";
                }
                if (DisplayAvgValues)
                {
                    int num16 = 6;
                    if (flag)
                    {
                        num16 = 11;
                    }
                    Graph.PeAnnotation.Table.Text[rowIdx, num16] = text3 + " " + @string + " = " + text11 + " ";
                    if (num3 == double.MaxValue || num4 == double.MaxValue)
                    {
                        Graph.PeAnnotation.Table.Text[rowIdx, num16] = $"{text3} {@string} = {text5} {" "}";
                    }
                }
                else
                {
                    int num17 = 6;
                    if (flag)
                    {
                        num17 = 11;
                    }
                    Graph.PeAnnotation.Table.Text[rowIdx, num17] = "";
                }
                result = true;
            }
            else if (showPlaceholder)
            {
                int num18 = 4;
                if (flag)
                {
                    num18 = 9;
                }
                if (DisplayMaxValues)
                {
                    Graph.PeAnnotation.Table.Text[rowIdx, num18] = $"{text} {@string} = {text5} {" "}";
                }
                else
                {
                    Graph.PeAnnotation.Table.Text[rowIdx, num18] = " ";
                }
                num18 = 5;
                if (flag)
                {
                    num18 = 10;
                }
                if (DisplayMinValues)
                {
                    Graph.PeAnnotation.Table.Text[rowIdx, num18] = $"{text2} {@string} = {text5} {" "}";
                }
                else
                {
                    Graph.PeAnnotation.Table.Text[rowIdx, num18] = " ";
                }
                num18 = 6;
                if (flag)
                {
                    num18 = 11;
                }
                if (DisplayAvgValues)
                {
                    Graph.PeAnnotation.Table.Text[rowIdx, num18] = $"{text3} {@string} = {text5}{" "}";
                }
                else
                {
                    Graph.PeAnnotation.Table.Text[rowIdx, num18] = " ";
                }
                result = true;
            }
            else
            {
                int num19 = 4;
                if (flag)
                {
                    num19 = 9;
                }
                Graph.PeAnnotation.Table.Text[rowIdx, num19] = "";
                num19 = 5;
                if (flag)
                {
                    num19 = 10;
                }
                Graph.PeAnnotation.Table.Text[rowIdx, num19] = " ";
                num19 = 6;
                if (flag)
                {
                    num19 = 11;
                }
                Graph.PeAnnotation.Table.Text[rowIdx, num19] = " ";
            }
        }
        else
        {
            int num20 = 4;
            if (flag)
            {
                num20 = 9;
            }
            Graph.PeAnnotation.Table.Text[rowIdx, num20] = "";
            num20 = 5;
            if (flag)
            {
                num20 = 10;
            }
            Graph.PeAnnotation.Table.Text[rowIdx, num20] = "";
            num20 = 6;
            if (flag)
            {
                num20 = 11;
            }
            Graph.PeAnnotation.Table.Text[rowIdx, num20] = "";
        }
        return result;
    }

    /// <summary>
    /// Writes the area-under-curve cell (column 7 for left, 12 for right). Returns true whenever a
    /// Y channel is assigned, even if it is unavailable and shows "---". The value is always two
    /// decimals, independent of AnnotationPrecision.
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
                    string text = Math.Round(axisValues[axisIdx][fileIndex].Auc, 2).ToString("F2");
                    Graph.PeAnnotation.Table.Text[rowIdx, aucCol] = $"{Extensions.Localize("AUC")}: {text}{" "}";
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
    /// Rebuilds the annotation tables of all graphs, with one row per visible file.
    /// </summary>
    public void BuildTableAnnotations()
    {
        // While the channel list is changing, axisValues and YChannelIDs may not match, so the
        // rebuild waits for a later call.
        if (ChannelManager.ChannelListChanging)
        {
            return;
        }
        Graph.PeLegend.SimplePoint = true;
        // Only files that are not hidden get a row; list order sets the row order.
        List<byte> list = new List<byte>();
        if (OpenLogs != null && OpenLogs.Count > 0)
        {
            foreach (BaseLogfile openLog in OpenLogs)
            {
                if (!ChannelManager.GetFileIsHidden(openLog.FileIndex))
                {
                    list.Add(openLog.FileIndex);
                }
            }
            int num = 0;
            foreach (byte item in list)
            {
                if (item > num)
                {
                    num = item;
                }
            }
            // maxAxisXValues is indexed by file index, not by row, so its first dimension is the
            // highest visible index plus one. For example, visible files 0 and 3 need four rows.
            // It is reallocated only when the highest visible index plus one differs from its
            // current length.
            if (num + 1 != maxAxisXValues.GetLength(0))
            {
                maxAxisXValues = new double[num + 1, 6];
            }
        }
        Graph.PeLegend.SimplePoint = true;
        // Tables 0–2 are hidden first, so a table for a graph beyond numGraphs does not stay on
        // screen from an earlier layout.
        Graph.PeAnnotation.Table.Working = 0;
        Graph.PeAnnotation.Table.Show = false;
        Graph.PeAnnotation.Table.Working = 1;
        Graph.PeAnnotation.Table.Show = false;
        Graph.PeAnnotation.Table.Working = 2;
        Graph.PeAnnotation.Table.Show = false;
        for (int i = 0; i < numGraphs; i++)
        {
            try
            {
                Graph.PeGrid.WorkingAxis = i;
                Graph.PeAnnotation.Table.Working = i;
                Graph.PeAnnotation.Table.Moveable = TAMoveable.BothHome;
                Graph.PeAnnotation.Table.Columns = 13;
                Graph.PeAnnotation.Table.Rows = list.Count;
                Graph.PeAnnotation.Table.BackColor = Color.White;
                bool flag = false;
                if (UpdateDisplayNothing())
                {
                    Graph.PeAnnotation.Table.Show = false;
                }
                else
                {
                    // num2 is this graph's left axis and num3 its right axis.
                    int num2 = i * 2;
                    int num3 = i * 2 + 1;
                    int num4 = 0;
                    bool flag2 = false;
                    bool flag3 = false;
                    // The first pass only records whether any file has data on each axis. That
                    // decides whether files without data get "---" placeholders.
                    foreach (byte item2 in list)
                    {
                        if ((DisplayMaxValues || DisplayMinValues || DisplayAvgValues) && YChannelIDs[num2] != null && axisValues[num2][item2].YChannel.IsAvailable() && ChannelManager.GetChannelNumSamples(axisValues[num2][item2].YChannel) > 0)
                        {
                            flag2 = true;
                        }
                        if ((DisplayMaxValues || DisplayMinValues || DisplayAvgValues) && YChannelIDs[num3] != null && axisValues[num3][item2].YChannel.IsAvailable() && ChannelManager.GetChannelNumSamples(axisValues[num3][item2].YChannel) > 0)
                        {
                            flag3 = true;
                        }
                    }
                    foreach (byte item3 in list)
                    {
                        // Resets both of this graph's X positions for the file before the axis
                        // routines overwrite them.
                        maxAxisXValues[item3, i] = double.MaxValue;
                        maxAxisXValues[item3, i + 3] = double.MaxValue;
                        for (int j = 0; j < 12; j++)
                        {
                            // Every cell of the row is made a hot spot so the table responds to
                            // clicks anywhere in it.
                            Graph.PeAnnotation.Table.HotSpot[num4, j] = true;
                        }
                        string text = null;
                        if (DisplayRunName)
                        {
                            flag = true;
                            string fileNameFromIndex = ChannelManager.GetFileNameFromIndex(item3);
                            if (fileNameFromIndex != null)
                            {
                                text = Path.GetFileName(fileNameFromIndex);
                            }
                            else
                            {
                                // Used when the file index has no name on record.
                                text = "UNKNOWN.wp8*";
                            }
                        }
                        else
                        {
                            text = "";
                        }
                        Graph.PeAnnotation.Table.Text[num4, 0] = text + " ";
                        string text2 = null;
                        if (DisplayTitle)
                        {
                            flag = true;
                            // The title is taken from OpenLogs using the file index as the list
                            // position.
                            text2 = OpenLogs[item3].Title;
                        }
                        else
                        {
                            text2 = "";
                        }
                        Graph.PeAnnotation.Table.Text[num4, 1] = text2 + " ";
                        string text3 = null;
                        if (DisplayConditions)
                        {
                            // The condition channels are shared fields, so they are pointed at
                            // this file before each read.
                            temp1Chan.FileIndex = item3;
                            pressureChan.FileIndex = item3;
                            humidityChan.FileIndex = item3;
                            correctionChan.FileIndex = item3;
                            // Reuses the shared builder and releases its buffer between rows.
                            annotationBuilder.Length = 0;
                            annotationBuilder.Capacity = 0;
                            string text4 = null;
                            // The ": " prefix separates the conditions from the name or title
                            // shown before them.
                            if (DisplayRunName || DisplayTitle)
                            {
                                annotationBuilder.Append(": ");
                            }
                            if (ChannelManager.IsAvailable(temp1Chan))
                            {
                                annotationBuilder.Append(makeConditionString(temp1Chan));
                                text4 = UnitsManager.GetSelectedUnit(UnitType.Temperature).Abbreviation;
                                annotationBuilder.Append(text4);
                                annotationBuilder.Append(", ");
                                flag = true;
                            }
                            if (ChannelManager.IsAvailable(pressureChan))
                            {
                                annotationBuilder.Append(makeConditionString(pressureChan));
                                text4 = UnitsManager.GetSelectedUnit(UnitType.Pressure).Abbreviation;
                                annotationBuilder.Append(text4);
                                annotationBuilder.Append(", ");
                                flag = true;
                            }
                            if (ChannelManager.IsAvailable(humidityChan))
                            {
                                annotationBuilder.Append(Extensions.Localize("Humidity"));
                                annotationBuilder.Append(": ");
                                annotationBuilder.Append(makeConditionString(humidityChan));
                                text4 = UnitsManager.GetSelectedUnit(UnitType.Percent).Abbreviation;
                                annotationBuilder.Append(text4);
                                annotationBuilder.Append(", ");
                                flag = true;
                            }
                            if (ChannelManager.IsAvailable(correctionChan))
                            {
                                annotationBuilder.Append(ChannelCalculatorManager.GetCorrectionFactorString());
                                annotationBuilder.Append(":");
                                annotationBuilder.Append(makeConditionString(correctionChan));
                                annotationBuilder.Append("  ");
                                flag = true;
                            }
                            text3 = annotationBuilder.ToString();
                        }
                        else
                        {
                            text3 = "";
                        }
                        Graph.PeAnnotation.Table.Text[num4, 2] = text3 + " ";
                        // Both axes are filled for this row; flag2 and flag3 decide whether a
                        // missing value shows as a placeholder.
                        bool flag4 = DisplayAxisMaxValueAnnotations(num2, i, item3, num4, flag2);
                        bool flag5 = DisplayAxisMaxValueAnnotations(num3, i, item3, num4, flag3);
                        if (flag4 || flag5)
                        {
                            flag = true;
                        }
                        bool flag6 = false;
                        bool flag7 = false;
                        if (DisplayAuc)
                        {
                            flag6 = DisplayAxisAucAnnotations(num2, item3, num4, 7);
                            flag7 = DisplayAxisAucAnnotations(num3, item3, num4, 12);
                            if (flag6 || flag7)
                            {
                                flag = true;
                            }
                        }
                        else
                        {
                            Graph.PeAnnotation.Table.Text[num4, 7] = "";
                            Graph.PeAnnotation.Table.Text[num4, 12] = "";
                        }
                        bool flag8 = DisplayMaxValues || DisplayMinValues || DisplayAvgValues;
                        // The left colour swatch (column 3) is shown when the row has left-axis
                        // content, a name, a title or conditions. It is hidden when only the right
                        // axis has content, so that row shows just the right swatch.
                        if (((flag8 && flag4) || flag6 || DisplayRunName || DisplayTitle || text3 != "") && (flag4 || flag6 || !(flag5 || flag7)))
                        {
                            Graph.PeAnnotation.Table.Type[num4, 3] = LegendAnnotationType.ColorLine;
                            Graph.PeAnnotation.Table.Color[num4, 3] = GetLeftAxisColor(item3);
                        }
                        else
                        {
                            Graph.PeAnnotation.Table.Type[num4, 3] = LegendAnnotationType.Empty;
                        }
                        // The right colour swatch (column 8) appears only when the right axis has
                        // values or an AUC in this row.
                        if ((flag8 && flag5) || flag7)
                        {
                            Graph.PeAnnotation.Table.Type[num4, 8] = LegendAnnotationType.ColorLine;
                            Graph.PeAnnotation.Table.Color[num4, 8] = GetRightAxisColor(item3);
                        }
                        else
                        {
                            Graph.PeAnnotation.Table.Type[num4, 8] = LegendAnnotationType.Empty;
                        }
                        num4++;
                    }
                    Graph.PeAnnotation.Table.Show = true;
                }
                // flag stays false when no row produced anything visible, so the table for this
                // graph is hidden.
                if (!flag)
                {
                    Graph.PeAnnotation.Table.Show = false;
                }
                ensureCurrentTableAnnotationBounds();
            }
            catch (Exception ex)
            {
                Logger.Error("Error building table annotation!", Logger.GetString(ex));
            }
        }
    }

    /// <summary>
    /// Builds the same conditions text as the table's conditions cell, for a single file. The ": "
    /// prefix still depends on DisplayRunName and DisplayTitle, and no padding follows the
    /// correction factor.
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
        string @string = null;
        if (DisplayRunName || DisplayTitle)
        {
            stringBuilder.Append(": ");
        }
        if (ChannelManager.IsAvailable(temp1Chan))
        {
            stringBuilder.Append(makeConditionString(temp1Chan));
            @string = UnitsManager.GetSelectedUnit(UnitType.Temperature).Abbreviation;
            stringBuilder.Append(@string);
            stringBuilder.Append(", ");
        }
        if (ChannelManager.IsAvailable(pressureChan))
        {
            stringBuilder.Append(makeConditionString(pressureChan));
            @string = UnitsManager.GetSelectedUnit(UnitType.Pressure).Abbreviation;
            stringBuilder.Append(@string);
            stringBuilder.Append(", ");
        }
        if (ChannelManager.IsAvailable(humidityChan))
        {
            stringBuilder.Append(Extensions.Localize("Humidity"));
            stringBuilder.Append(": ");
            stringBuilder.Append(makeConditionString(humidityChan));
            @string = UnitsManager.GetSelectedUnit(UnitType.Percent).Abbreviation;
            stringBuilder.Append(@string);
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
    /// Returns an empty string when the value cannot be read, so one failing channel leaves its
    /// slot blank instead of aborting the whole annotation.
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
