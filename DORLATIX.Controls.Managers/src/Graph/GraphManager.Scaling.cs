/*
 * Works out and applies the value ranges of a chart that has up to three stacked graphs, each with
 * a left and a right Y axis, plus one shared X axis. It also saves the display settings to an XML
 * template. Y axes are numbered 0 to 5, with even numbers on the left and odd numbers on the
 * right. CalculateWorkingAxisFromAxisID turns a Y axis number into the chart's WorkingAxis graph
 * index, and that index is set before the ManualMin/Max properties are read or written, so those
 * properties act on the graph currently selected. AutoScaleAxes and AutoScaleAxis collect minimum
 * and maximum values across the used file indexes, add 10% padding and write the result. When axes
 * are locked, RescaleWithLockedAxes runs afterwards and gives both sides of a graph the same
 * range. Menu handlers reach these methods through SetManualScaling.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

using Gigasoft.ProEssentials;
using Gigasoft.ProEssentials.Enums;

using DORLATIX.Channels;
using DORLATIX.Channels.Units;

namespace DORLATIX.Controls.Managers.Graph
{
    public partial class GraphManager : IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Graph index (0 to 2) that the left-axis and right-axis autoscale handlers turn into a Y
        /// axis number. Any other value leaves those handlers at their default axis, 0 or 1.
        /// </summary>
        private int LastGraphClicked { get; set; }

        // saves current axis, channel IDs, and any other display settings with convenient types for writing to XML
        public void SaveGraphTemplate(string fileName)
        {
            // The template is built from the current state and serialized to fileName. The file is
            // then read back and checked against a schema embedded in the assembly. If the check
            // fails, an exception is thrown after the file has already been written.
            GraphTemplate template = new GraphTemplate();

            // graph settings
            template.GraphSettings = new GraphSettingsType();
            template.GraphSettings.NumGraphs = this.NumGraphs;
            // The mouse mode, like the render engine below, is stored as its integer value, so the
            // template only holds plain numbers and booleans.
            template.GraphSettings.MouseMode = (int)this.Graph.Mode;
            template.GraphSettings.Smoothing = Smoothing;
            template.GraphSettings.LockAxes = AxesLocked;
            template.GraphSettings.ShowCursor = Graph.ShowCursor;
            template.GraphSettings.DisplayNegative = displayNegative;
            template.GraphSettings.DisplayMaxValues = DisplayMaxValues;
            template.GraphSettings.DisplayMinValues = DisplayMinValues;
            template.GraphSettings.DisplayAvgValues = DisplayAvgValues;
            template.GraphSettings.DisplayConditions = DisplayConditions;
            template.GraphSettings.DisplayRunName = DisplayRunName;
            template.GraphSettings.DisplayTitle = DisplayTitle;
            template.GraphSettings.PreferedMinForAFR = PreferredMinForAFR;
            template.GraphSettings.PreferedMaxForAFR = PreferredMaxForAFR;
            template.GraphSettings.PreferedMinForLambda = PreferredMinForLambda;
            template.GraphSettings.PreferedMaxForLambda = PreferredMaxForLambda;
            template.GraphSettings.TopTitle = Graph.TopTitle;
            template.GraphSettings.BottomTitle = Graph.BottomTitle;
            template.GraphSettings.AntiAliasGraphics = Graph.PeConfigure.AntiAliasGraphics;
            template.GraphSettings.AntiAliasText = Graph.PeConfigure.AntiAliasText;
            template.GraphSettings.RenderEngine = (int)Graph.PeConfigure.RenderEngine;

            // axis settings
            template.AxisSetings = new AxisSetingsType[7];

            // x-axis settings
            template.AxisSetings[0] = new AxisSetingsType();
            // Slot 0 of the seven-slot array holds the X axis and slots 1 to 6 hold Y axes 0 to 5.
            // With no X channel, ChannelID stays unset and only the X range is saved.
            if (this.XChannelID != null)
            {
                template.AxisSetings[0].ChannelID = new GraphChannelIDType();
                template.AxisSetings[0].ChannelID.DeviceType = (ushort)this.XChannelID.SourceType;
                template.AxisSetings[0].ChannelID.Index = XChannelID.SourceIndex;
                template.AxisSetings[0].ChannelID.ChannelType = (ushort)XChannelID.ChannelType;
                template.AxisSetings[0].ChannelID.DeviceChannel = XChannelID.SourceChannel;
            }
            // The X range is shared by every graph, so no WorkingAxis is chosen before it is read.
            template.AxisSetings[0].MinValue = Graph.ManualMinXSafe;
            template.AxisSetings[0].MaxValue = Graph.ManualMaxXSafe;

            // y-axis settings
            for (int i = 1; i < 7; i++)
            {
                template.AxisSetings[i] = new AxisSetingsType();
                // Slot i holds Y axis i - 1, so YChannelIDs must have at least six entries even
                // when fewer graphs are shown. A null entry saves only the range.
                if (this.YChannelIDs[i - 1] != null)
                {
                    template.AxisSetings[i].ChannelID = new GraphChannelIDType();
                    template.AxisSetings[i].ChannelID.DeviceType = (ushort)this.YChannelIDs[i - 1].SourceType;
                    template.AxisSetings[i].ChannelID.Index = YChannelIDs[i - 1].SourceIndex;
                    template.AxisSetings[i].ChannelID.ChannelType = (ushort)YChannelIDs[i - 1].ChannelType;
                    template.AxisSetings[i].ChannelID.DeviceChannel = YChannelIDs[i - 1].SourceChannel;
                }

                // Selects the graph that owns this slot before its range is read: slots 1 and 2
                // map to graph 0, 3 and 4 to graph 1, and 5 and 6 to graph 2. As a side effect,
                // the chart's WorkingAxis is left at 2 when the loop ends.
                if (i == 1 || i == 2)
                {
                    Graph.PeGrid.WorkingAxis = 0;
                }
                else if (i == 3 || i == 4)
                {
                    Graph.PeGrid.WorkingAxis = 1;
                }
                else if (i == 5 || i == 6)
                {
                    Graph.PeGrid.WorkingAxis = 2;
                }
                // An odd slot holds an even Y axis number, which is a left axis. For example, slot
                // 3 is Y axis 2, the left axis of graph 1, and it reads the left range of graph 1.
                if (i % 2 == 1) // left axis
                {
                    template.AxisSetings[i].MinValue = Graph.ManualMinYSafe;
                    template.AxisSetings[i].MaxValue = Graph.ManualMaxYSafe;
                }
                else // right axis
                {
                    template.AxisSetings[i].MinValue = Graph.ManualMinRYSafe;
                    template.AxisSetings[i].MaxValue = Graph.ManualMaxRYSafe;
                }
            }

            // actually save
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(GraphTemplate));
            // The writer is closed before the file is loaded again below, so the reload sees the
            // complete serialized output.
            using (System.IO.TextWriter writer = new System.IO.StreamWriter(fileName))
            {
                try
                {
                    ser.Serialize(writer, template);
                }
                finally
                {
                    writer.Close();
                }
            }

            // make sure it's loadable
            var validationSettings = new System.Xml.XmlReaderSettings();

            // GetManifestResourceStream returns null when no resource has this name.
            // XmlReader.Create then throws instead of validating.
            var schemaStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("DORLATIX.Controls.Managers.GraphTemplateSchema.xsd");
            validationSettings.Schemas.Add(null, System.Xml.XmlReader.Create(schemaStream));

            validationSettings.ValidationType = System.Xml.ValidationType.Schema;
            // Validation problems are reported through this handler, which always throws. An
            // invalid file therefore ends SaveGraphTemplate with an exception.
            validationSettings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(ValidationCallBack);

            // The saved file is parsed and its InnerXml is read again through the validating
            // reader. Validation only happens as the reader advances, which is why the empty loop
            // below reads to the end of the document.
            System.Xml.XmlDocument savedString = new System.Xml.XmlDocument();
            savedString.Load(fileName);

            var validatingReader = System.Xml.XmlReader.Create(new System.IO.StringReader(savedString.InnerXml), validationSettings);

            while (validatingReader.Read()) { /* just loop through document */ }
        }

        /// <summary>
        /// Ignores the details in args and throws a localized message. It is called from inside
        /// validatingReader.Read, so the exception leaves SaveGraphTemplate.
        /// </summary>
        private void ValidationCallBack(object sender, System.Xml.Schema.ValidationEventArgs args)
        {
            throw new InvalidOperationException(Localization.Extensions.Localize("ValidationError", true));
        }

        /// <summary>
        /// Rescales one Y axis, numbered 0 to 5. When the axis is not manual, its channel is
        /// checked for every used file index, and the extremes come straight from ChannelManager's
        /// minimum and maximum samples, not from the axisValues cache that AutoScaleAxes uses. The
        /// result is padded and written to the left or right range of the owning graph. A manual
        /// axis gets its stored manual range instead.
        /// </summary>
        public void AutoScaleAxis(int axisIdx)
        {
            if (!ManualAxes[axisIdx])
            {
                // range of values to scale
                List<byte> usedFIs = DORLATIX.Channels.ChannelManager.GetUsedFileIndexes();
                // These values mean "nothing found yet". The Max and Min helpers below skip them
                // when merging, and the range code replaces them with defaults.
                double min = double.MaxValue;
                double max = double.MinValue;

                for (int i = 0; i < usedFIs.Count; i++)
                {
                    if (YChannelIDs[axisIdx] != null)
                    {
                        try
                        {
                            // A ChannelID is built from the axis channel and given each used file
                            // index in turn. An ArgumentException here is caught below, and the
                            // loop moves on to the next file index.
                            DORLATIX.Channels.ChannelID tempID = new DORLATIX.Channels.ChannelID(YChannelIDs[axisIdx]);
                            tempID.FileIndex = usedFIs[i];
                            if (tempID != null && DORLATIX.Channels.ChannelManager.IsAvailable(tempID))
                            {
                                // AFR or lambda channels get the preferred fixed range, which
                                // replaces any value found so far instead of being merged with it.
                                // Every later file index sets the same pair again.
                                if (CheckForWBAfr(YChannelIDs[axisIdx]))
                                {
                                    min = preferredMinForAFR;
                                    max = PreferredMaxForAFR;
                                }
                                else if (CheckForWBLambda(YChannelIDs, axisIdx))
                                {
                                    min = preferredMinForLambda;
                                    max = preferredMaxForLambda;
                                }
                                else
                                {
                                    max = Max(DORLATIX.Channels.ChannelManager.GetChannelMaxSample(tempID), max);
                                    double tempMin = DORLATIX.Channels.ChannelManager.GetChannelMinSample(tempID);

                                    // && binds tighter than ||, so a negative minimum is kept
                                    // unless DisplayNegative is off and the channel is GPS
                                    // altitude or GPS heading. For example, a GPS altitude minimum
                                    // of -12 with DisplayNegative off becomes Min(0, min), which
                                    // is 0 when nothing was collected before.
                                    if (tempMin >= 0 || DisplayNegative || tempID.ChannelType != ChannelTypeID.skyGPSAlt && tempID.ChannelType != ChannelTypeID.skyGPSHeading)
                                    {
                                        min = Min(tempMin, min);
                                    }
                                    else
                                    {
                                        min = Min(0, min);
                                    }
                                }
                            }
                        }
                        catch (ArgumentException)
                        {
                            // if it's not our channel...it doesn't matter!
                        }
                    }
                }

				bool rightAxis = false;
				// rightAxis starts false because the helper only ever sets it to true. For axes 1,
				// 3 and 5 it becomes true and the right range is written.
				Graph.PeGrid.WorkingAxis = CalculateWorkingAxisFromAxisID(axisIdx, ref rightAxis);
                
                // This branch handles axes 1, 3 and 5. The else branch handles 0, 2 and 4, and any
                // other number writes nothing.
                if (rightAxis && axisIdx > 0 && axisIdx < 6)
                {
                    // A leftover sentinel means no file had data for this channel, so the default
                    // 0 to 100 range is used.
                    if (min == double.MaxValue || min == double.MinValue)
                        min = 0;
                    if (max == double.MaxValue || max == double.MinValue)
                        max = 100;

                    // For example, min 0 and max 50 give padding 5. With DisplayNegative off, the
                    // minimum stays at 0 and the range becomes 0 to 55. With DisplayNegative on,
                    // it becomes -5 to 55.
                    double padding = (max - min) * 0.1;

                    // no padding if locked
                    if (axesLocked)
                        padding = 0;

                    if (DisplayNegative == false && min == 0)
                    {
                        Graph.ManualMinRYSafe = min;
                    }
                    else
                    {
                        Graph.ManualMinRYSafe = min - padding;
                    }


                    Graph.ManualMaxRYSafe = max + padding;
                }
                else if (axisIdx < 5)
                {
                    if (min == double.MaxValue || min == double.MinValue)
                        min = 0;
                    if (max == double.MaxValue || max == double.MinValue)
                        max = 100;

                    double padding = (max - min) * 0.1;

                    if (DisplayNegative == false && min == 0)
                    {
                        Graph.ManualMinYSafe = min;
                    }
                    else
                    {
                        Graph.ManualMinYSafe = min - padding;
                    }

                    Graph.ManualMaxYSafe = max + padding;

                }

            }
            else
            {
                // A manual axis skips data collection and gets the stored manual range for its
                // side of the owning graph.
                bool rightAxis = false;
                Graph.PeGrid.WorkingAxis = CalculateWorkingAxisFromAxisID(axisIdx, ref rightAxis);
                if (!rightAxis)
                {
                    Graph.ManualMinYSafe = yManualMins[axisIdx];
                    Graph.ManualMaxYSafe = yManualMaxes[axisIdx];
                }
                else
                {
                    Graph.ManualMinRYSafe = yManualMins[axisIdx];
                    Graph.ManualMaxRYSafe = yManualMaxes[axisIdx];
                }
            }

            // With no arguments, RescaleWithLockedAxes equalizes the left and right ranges of
            // every graph, not only the graph just scaled.
            if (axesLocked)
                RescaleWithLockedAxes();

            if (Graph.ShowCursor)
            {
                Graph.CustomGraphDrawCursor();
            }

            // The chart is redrawn and its reset image is rebuilt so the new range also becomes
            // the unzoom target.
            Graph.Invalidate();
            Graph.PeFunction.ReinitializeResetImage();
        }
        
        /// <summary>
        /// From the axis of interest, figures out the working axis and whether it is a right axis
        /// as required.
        /// </summary>
        private static int CalculateWorkingAxisFromAxisID(int axisIdx, ref bool rightAxis)
        {
            // Mapping: 0 is graph 0 left, 1 is graph 0 right, 2 is graph 1 left, 3 is graph 1
            // right, 4 is graph 2 left and 5 is graph 2 right. Any other number, such as the X
            // axis index 6, returns graph 0 and leaves rightAxis unchanged.
            if (axisIdx == 1 || axisIdx == 3 || axisIdx == 5)
                rightAxis = true;
            if (axisIdx == 2 || axisIdx == 3)
            {
                return 1;
            }
            else if (axisIdx == 4 || axisIdx == 5)
            {
                return 2;
            }
            return 0;
        }

        private bool IsInUse(DORLATIX.Channels.ChannelID id)
        {
            // In history mode, a channel is in use when it is available for at least one used file
            // index. In any other mode, every non-null ID counts as in use. A null ID is never in
            // use.
            bool isInUse = false;
            if (id != null)
            {
                if (channelDisplayMode == GraphChannelMode.ModeHistory)
                {
                    List<byte> usedFIs = DORLATIX.Channels.ChannelManager.GetUsedFileIndexes();
                    foreach (byte fi in usedFIs)
                    {
                        id.FileIndex = fi;
                        if (id.IsAvailable())
                        {
                            isInUse = true;
                            break;
                        }
                    }
                    // The ID's FileIndex has been changed while probing, so it is set to 255 on
                    // the way out, whatever value it held before the call.
                    id.FileIndex = 255;
                }
                else
                {
                    isInUse = true;
                }
            }
            return isInUse;
        }

        // autoscaling, optional axes range of axes to scale (otherwise scale all)
        public void AutoScaleAxes(params int[] axesToScale)
        {
            // do it
            if (!SupressAutoscale)
            {
                // range of values to scale
                List<byte> usedFIs = DORLATIX.Channels.ChannelManager.GetUsedFileIndexes();

                // max/mins between Ys for scaling
                double[] yMins = new double[numGraphs * 2];
                // One slot per Y axis, two per graph. Slots for axes that are skipped below keep
                // their default of 0 instead of a sentinel.
                double[] yMaxes = new double[numGraphs * 2];

                double min = double.MaxValue;
                double max = double.MinValue;

                // A true flag means the X range must come from sample times. Both flags start true
                // only when there is no X channel.
                bool xMax = XChannelID == null;
                bool xMin = XChannelID == null;

                // Sample times are taken in milliseconds and converted to whichever time unit is
                // selected for display.
                UnitID skyeTimeUnit = new UnitID(Unit.Group.Time, (byte)Sky.UnitSpecificTypeID.skyTimeUnitMilliseconds);
                for (int currentY = 0; currentY < 2 * numGraphs; currentY++)
                {
                    // Data is gathered unless both this Y axis and the X axis are manual. An
                    // automatic X axis still collects X extents from the samples behind manual Y
                    // axes.
                    if (!ManualAxes[currentY] || !ManualXAxis)
                    {
                        yMins[currentY] = double.MaxValue;
                        yMaxes[currentY] = double.MinValue;
                        for (int i = 0; i < usedFIs.Count; i++)
                        {
                            byte file_index = usedFIs[i];


                            // Subset index of this axis and file index in the chart's data, used
                            // below to read that subset's X values from Xii.
                            int curFileIdx = GetPeGraphSubsetIndex(currentY, file_index);

                            try
                            {
                                if (YChannelIDs[currentY] != null)
                                {
                                    AxisInfo axisInfo = null;

                                    // Uses the cached AxisInfo for this axis and file. Its YMin
                                    // and YMax are merged across file indexes with the
                                    // sentinel-aware helpers.
                                    if (axisValues.KeyExists(currentY, file_index))
                                    {
                                        axisInfo = axisValues[currentY][file_index];
                                        if (axisInfo.YChannel.IsAvailable())
                                        {
                                            double tempMax = axisInfo.YMax;
                                            double tempMin = axisInfo.YMin;

                                            if (CheckForWBAfr(YChannelIDs[currentY]))
                                            {
                                                yMins[currentY] = preferredMinForAFR;
                                                yMaxes[currentY] = PreferredMaxForAFR;
                                            }
                                            else if (CheckForWBLambda(YChannelIDs, currentY))
                                            {
                                                yMins[currentY] = preferredMinForLambda;
                                                yMaxes[currentY] = preferredMaxForLambda;
                                            }
                                            else
                                            {
                                                yMaxes[currentY] = Max(tempMax, yMaxes[currentY]);

                                                if (tempMin >= 0 || DisplayNegative || axisInfo.YChannel.ChannelType != ChannelTypeID.skyGPSAlt &&
                                                    axisInfo.YChannel.ChannelType != ChannelTypeID.skyGPSHeading)
                                                {
                                                    yMins[currentY] = Min(tempMin, yMins[currentY]);
                                                }
                                                else
                                                {
                                                    yMins[currentY] = Min(0, yMins[currentY]);
                                                }
                                            }

                                            // Nothing inside this branch clears the flags, so it
                                            // runs for every axis and file when there is no X
                                            // channel. The point scan in the else branch runs only
                                            // when an X channel is set.
                                            if (xMin || xMax) // if we still haven't figured out an xmin/max
                                            {
                                                if (DORLATIX.Channels.ChannelManager.GetChannelNumSamples(axisInfo.YChannel) > 0)
                                                {
                                                    Sample firstSample = DORLATIX.Channels.ChannelManager.GetChannelSampleAtIndex(axisInfo.YChannel, 0);
                                                    Sample lastSample = DORLATIX.Channels.ChannelManager.GetChannelLatestSample(axisInfo.YChannel);

                                                    if (firstSample != null && lastSample != null)
                                                    {
                                                        // Ticks are divided as long integers before
                                                        // conversion. For example, 25,000,000 ticks gives
                                                        // 2500 ms, and this is converted to the selected
                                                        // unit and merged into the X maximum.
                                                        double max_time = lastSample.Time.Ticks / TimeSpan.TicksPerMillisecond;
                                                        max = Max(UnitsManager.ConvertToSelected(skyeTimeUnit, max_time), max);
                                                        // Without an X channel, the time axis always starts
                                                        // at the converted value of zero.
                                                        min = Min(UnitsManager.ConvertToSelected(skyeTimeUnit, 0), min);
                                                    }
                                                }
                                            }
                                            else // ok, we have Xmin/max
                                            {
                                                // Scans every point of this subset. Points whose X
                                                // value is double.MaxValue mark empty slots and are
                                                // skipped.
                                                if (axisInfo.XChannel.IsAvailable())
                                                {
                                                    for (int j = 0; j < Graph.PeData.Points; j++)
                                                    {

                                                        double cur_x = Graph.PeData.Xii[curFileIdx, j];

                                                        if (cur_x != double.MaxValue)
                                                        {
                                                            max = Math.Max(cur_x, max);
                                                            min = Math.Min(cur_x, min);
                                                        }
                                                    }
                                                    xMin = false; xMax = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (ArgumentException)
                            {
                            }
                            catch (KeyNotFoundException) // if axisValues's table has changed size, the the error will be here
                            {
                                // A KeyNotFoundException stops the scan of file indexes for this
                                // axis only. An ArgumentException just skips the current file
                                // index.
                                break;
                            }
                        }
                    }

                }

                // if max or min didn't update
                for (int k = 0; k < 2 * numGraphs; k++)
                {
                    // Fills empty axes from their partner on the same graph: a right axis k
                    // borrows from k - 1, and a left axis borrows from k + 1, falling back to 0 to
                    // 100. Left is handled first, so if both sides are empty, the left gets 0 to
                    // 100 and the right then copies that.
                    bool rightAxis = false;
                    Graph.PeGrid.WorkingAxis = CalculateWorkingAxisFromAxisID(k, ref rightAxis);
                    if (rightAxis && k > 0 && k < yMins.Length)
                    {
                        if (yMins[k] == double.MaxValue || yMins[k] == double.MinValue)
                        {
                            yMins[k] = yMins[k - 1];
                        }
                        if (yMaxes[k] == double.MaxValue || yMaxes[k] == double.MinValue)
                        {
                            yMaxes[k] = yMaxes[k - 1];
                        }
                        if (yMins[k] == double.MaxValue)
                        {
                            yMins[k] = 0;
                        }
                        if (yMaxes[k] == double.MinValue)
                        {
                            yMaxes[k] = 100;
                        }
                    }
                    else if (k < yMins.Length - 1)
                    {
                        if (yMins[k] == double.MaxValue || yMins[k] == double.MinValue)
                        {
                            yMins[k] = yMins[k + 1];
                        }
                        if (yMaxes[k] == double.MaxValue || yMaxes[k] == double.MinValue)
                        {
                            yMaxes[k] = yMaxes[k + 1];
                        }
                        if (yMins[k] == double.MaxValue)
                        {
                            yMins[k] = 0;
                        }
                        if (yMaxes[k] == double.MinValue)
                        {
                            yMaxes[k] = 100;
                        }
                    }
                }

                // make manual adjustments and auto scale
                for (int currentY = 0; currentY < 2 * numGraphs; currentY++)
                {
                    // skip any axis we don't want to autoscale
                    // if the number of axesToScale is zero, we scale all of them
                    if (axesToScale.Length == 0 || axesToScale.Contains(currentY))
                    {
                        // An empty axesToScale selects every Y axis. Otherwise only the listed
                        // axis numbers are written here.
                        bool rightAxis = false;
                        Graph.PeGrid.WorkingAxis = CalculateWorkingAxisFromAxisID(currentY, ref rightAxis);
                        if (ManualAxes[currentY])
                        {
                            if (rightAxis)
                            {
                                Graph.ManualMinRYSafe = yManualMins[currentY];
                                Graph.ManualMaxRYSafe = yManualMaxes[currentY];
                            }
                            else
                            {
                                Graph.ManualMinYSafe = yManualMins[currentY];
                                Graph.ManualMaxYSafe = yManualMaxes[currentY];
                            }
                        }
                        else // autoscale it
                        {
                            // add 10% of range onto each end
                            double padding = (yMaxes[currentY] - yMins[currentY]) * 0.1;

                            // WorkingAxis * 2 is the left axis of this graph. Padding is dropped
                            // only when axes are locked and neither side of the graph is AFR or
                            // lambda, so those preferred ranges keep their 10% margin.
                            if (!CheckForWBAfr(YChannelIDs[(Graph.PeGrid.WorkingAxis * 2)]) &&
                                !CheckForWBAfr(YChannelIDs[(Graph.PeGrid.WorkingAxis * 2) + 1]) &&
                                !CheckForWBLambda(YChannelIDs, (Graph.PeGrid.WorkingAxis * 2)) &&
                                !CheckForWBLambda(YChannelIDs, (Graph.PeGrid.WorkingAxis * 2) + 1) &&
                                axesLocked)
                            {
                                padding = 0;
                            }

                            if (rightAxis)
                            {
                                // With DisplayNegative off and a minimum of exactly 0, the range
                                // is kept from reaching below zero, and only the top is padded.
                                if (DisplayNegative == false && yMins[currentY] == 0)
                                {
                                    Graph.ManualMinRYSafe = yMins[currentY];
                                }
                                else
                                {
                                    Graph.ManualMinRYSafe = yMins[currentY] - padding;
                                }

                                Graph.ManualMaxRYSafe = yMaxes[currentY] + padding;
                            }
                            else
                            {
                                if (DisplayNegative == false && yMins[currentY] == 0)
                                {
                                    Graph.ManualMinYSafe = yMins[currentY];
                                }
                                else
                                {
                                    Graph.ManualMinYSafe = yMins[currentY] - padding;
                                }
                                Graph.ManualMaxYSafe = yMaxes[currentY] + padding;
                            }
                        }
                    }

                }

                // autoscale x axis if it's in the array
                if (axesToScale.Length < 1 || axesToScale.Contains(6))
                {
                    // Axis number 6 stands for the X axis in axesToScale. A manual X axis gets its
                    // stored range, and an empty X range falls back to 0 to 100.
                    if (ManualXAxis)
                    {
                        Graph.ManualMinXSafe = xManualMin;
                        Graph.ManualMaxXSafe = xManualMax;
                    }
                    else if (min != double.MaxValue && max != double.MinValue)
                    {
                        // Unlike the Y axes, the X minimum is never held at zero. For example, 0
                        // to 2500 becomes -250 to 2750.
                        double padding = (max - min) * 0.1;
                        Graph.ManualMinXSafe = min - padding;
                        Graph.ManualMaxXSafe = max + padding;
                    }
                    else
                    {
                        Graph.ManualMinXSafe = 0;
                        Graph.ManualMaxXSafe = 100;
                    }
                }

                // reinit drawing
                Graph.AxisBoundsUpdated(numGraphs);

                // lock axes
                if (axesLocked)
                    RescaleWithLockedAxes(axesToScale.Select(a => a / 2).ToArray());

                // With the cursor shown, the custom cursor draw takes the place of the reset-image
                // rebuild and refresh in the else branch.
                if (Graph.ShowCursor)
                {
                    Graph.CustomGraphDrawCursor();
                }
                else
                {
                    Graph.PeFunction.ReinitializeResetImage();
                    Graph.Refresh();
                }

                // Earlier zoom steps refer to the old ranges, so the zoom history is emptied once
                // the new ones are applied.
                Graph.ZoomHistory.Clear();
            }
            else
            {
                // SupressAutoscale skips exactly one call and is then cleared, so the next call
                // scales as usual.
                SupressAutoscale = false;
            }

        }

        private bool CheckForWBAfr(ChannelID id)
        {
            // True only when the selected AFR-ratio unit is AFR and the channel is AFR or AFR2. A
            // null ID gives false.
            if ((id != null) && (UnitsManager.GetSelectedUnit(UnitType.skyAFRRatio).Id.SpecificType == (int)Sky.UnitSpecificTypeID.skyAFR))
            {
                if (id.ChannelType == ChannelTypeID.skyAFR || id.ChannelType == ChannelTypeID.skyAFR2)
                {
                    return true;
                }
            }
            return false;
        }

        private bool CheckForWBLambda(ChannelID[] channelIDs, int axisIdx)
        {
            // Same test as CheckForWBAfr but for the lambda unit. The selected unit is either AFR
            // or lambda, so both checks can never be true for the same channel.
            if ((channelIDs[axisIdx] != null) && (UnitsManager.GetSelectedUnit(UnitType.skyAFRRatio).Id.SpecificType == (int)Sky.UnitSpecificTypeID.skyLambda))
            {
                if (channelIDs[axisIdx].ChannelType == ChannelTypeID.skyAFR || channelIDs[axisIdx].ChannelType == ChannelTypeID.skyAFR2)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Merges two values while ignoring the double.MaxValue and double.MinValue sentinels.
        /// Max(double.MaxValue, 7) returns 7. If both inputs are sentinels, the result is
        /// double.MaxValue even though this is a maximum, which is why callers check for both
        /// sentinels.
        /// </summary>
        private double Max(double a, double b)
        {
            if (a != double.MaxValue && a != double.MinValue && b != double.MaxValue && b != double.MinValue)
            {
                return Math.Max(a, b);
            }
            else if (a == double.MaxValue || a == double.MinValue)
            {
                if (b != double.MaxValue && b != double.MinValue)
                {
                    return b;
                }
            }
            else if (b == double.MaxValue || b == double.MinValue)
            {
                if (a != double.MaxValue && a != double.MinValue)
                {
                    return a;
                }
            }
            return double.MaxValue;
        }

        /// <summary>
        /// Sentinel-aware minimum, working like Max: Min(double.MaxValue, 3) returns 3, and two
        /// sentinels return double.MaxValue.
        /// </summary>
        private double Min(double a, double b)
        {
            if (a != double.MaxValue && a != double.MinValue && b != double.MaxValue && b != double.MinValue)
            {
                return Math.Min(a, b);
            }
            else if (a == double.MaxValue || a == double.MinValue)
            {
                if (b != double.MaxValue && b != double.MinValue)
                {
                    return b;
                }
            }
            else if (b == double.MaxValue || b == double.MinValue)
            {
                if (a != double.MaxValue && a != double.MinValue)
                {
                    return a;
                }
            }
            return double.MaxValue;
        }

        // rescale the left and right axes of each graph to a shared range
        // also takes an optional parameter of which graphs to scale
        public void RescaleWithLockedAxes(params int[] graphsToRescale)
        {
            // Gives both sides of each selected graph one shared range. The arguments are graph
            // indices: AutoScaleAxes passes its axis numbers halved, so axes 2 and 3 both name
            // graph 1, and the X index 6 becomes 3, which matches no graph.
            for (int i = 0; i < numGraphs; i++)
            {
                if (graphsToRescale.Length == 0 || graphsToRescale.Contains(i))
                {
                    Graph.PeGrid.WorkingAxis = i;
                    int leftAxisID = i * 2;  // i gets multiplied by 2 to get the proper axis number, but is offset for the right axis
                    int rightAxisID = i * 2 + 1;
                    // If only the left channel is in use, its current range is copied to both
                    // sides. For example, 10 to 60 on a non-manual axis gets padding 5 and both
                    // sides become 5 to 65.
                    if (IsInUse(YChannelIDs[leftAxisID]) && !IsInUse(YChannelIDs[rightAxisID]))
                    {
                        double minY = Graph.ManualMinYSafe;
                        double maxY = Graph.ManualMaxYSafe;
                        double paddingY = (maxY - minY) * .1;
                        if (ManualAxes[leftAxisID])
                            paddingY = 0;
                        if (DisplayNegative == false && minY == 0)
                        {
                            Graph.ManualMinYSafe = minY;
                            Graph.ManualMinRYSafe = minY;
                        }
                        else
                        {
                            Graph.ManualMinYSafe = minY - paddingY;
                            Graph.ManualMinRYSafe = minY - paddingY;
                        }
                        Graph.ManualMaxYSafe = maxY + paddingY;
                        Graph.ManualMaxRYSafe = maxY + paddingY;

                    }
                    else if (!IsInUse(YChannelIDs[leftAxisID]) && IsInUse(YChannelIDs[rightAxisID]))
                    {
                        double minRY = Graph.ManualMinRYSafe;
                        double maxRY = Graph.ManualMaxRYSafe;
                        double paddingRY = (maxRY - minRY) * .1;
                        if (ManualAxes[rightAxisID])
                            paddingRY = 0;
                        if (DisplayNegative == false && minRY == 0)
                        {
                            Graph.ManualMinYSafe = minRY;
                            Graph.ManualMinRYSafe = minRY;
                        }
                        else
                        {
                            Graph.ManualMinYSafe = minRY - paddingRY;
                            Graph.ManualMinRYSafe = minRY - paddingRY;
                        }
                        Graph.ManualMaxYSafe = maxRY + paddingRY;
                        Graph.ManualMaxRYSafe = maxRY + paddingRY;

                    }
                    else if (!CheckForWBAfr(YChannelIDs[leftAxisID]) && !CheckForWBAfr(YChannelIDs[rightAxisID]) &&
                            !CheckForWBLambda(YChannelIDs, leftAxisID) && !CheckForWBLambda(YChannelIDs, rightAxisID))
                    {
                        // The default of 0 to 100 remains when neither side is in use.
                        double min = 0;
                        double max = 100;
                        // History mode merges the chart's current left and right ranges. Live mode
                        // uses the YLiveMins and YLiveMaxes values instead.
                        if (ChannelDisplayMode == GraphChannelMode.ModeHistory)
                        {
                            if (IsInUse(YChannelIDs[leftAxisID]) && IsInUse(YChannelIDs[rightAxisID]))
                            {
                                min = Math.Min(Graph.ManualMinYSafe, Graph.ManualMinRYSafe);
                                max = Math.Max(Graph.ManualMaxYSafe, Graph.ManualMaxRYSafe);
                            }
                            else if (IsInUse(YChannelIDs[leftAxisID]))
                            {
                                min = Graph.ManualMinYSafe;
                                max = Graph.ManualMaxYSafe;
                            }
                            else if (IsInUse(YChannelIDs[rightAxisID]))
                            {
                                min = Graph.ManualMinRYSafe;
                                max = Graph.ManualMaxRYSafe;
                            }
                            double padding = (max - min) * 0.1;
                            // Only the left axis's manual flag decides the padding in the merged
                            // case.
                            if (ManualAxes[leftAxisID])
                                padding = 0;
                            if (DisplayNegative == false && min == 0)
                            {
                                Graph.ManualMinYSafe = min;
                                Graph.ManualMinRYSafe = min;
                            }
                            else
                            {
                                Graph.ManualMinYSafe = min - padding;
                                Graph.ManualMinRYSafe = min - padding;
                            }
                            Graph.ManualMaxYSafe = max + padding;
                            Graph.ManualMaxRYSafe = max + padding;
                        }
                        else
                        {
                            // Both sides are merged when the left minimum and right maximum are
                            // set. Otherwise the single side with data supplies the range.
                            if (YLiveMins[leftAxisID] != double.MaxValue && YLiveMaxes[rightAxisID] != double.MinValue)
                            {
                                min = Math.Min(YLiveMins[leftAxisID], YLiveMins[rightAxisID]);
                                max = Math.Max(YLiveMaxes[leftAxisID], YLiveMaxes[rightAxisID]);
                            }
                            else if (YLiveMins[leftAxisID] != double.MaxValue)
                            {
                                min = YLiveMins[leftAxisID];
                                max = YLiveMaxes[leftAxisID];
                            }
                            else if (YLiveMaxes[rightAxisID] != double.MinValue)
                            {
                                min = YLiveMins[rightAxisID];
                                max = YLiveMaxes[rightAxisID];
                            }
                            double padding = (max - min) * 0.1;
                            if (ManualAxes[leftAxisID])
                                padding = 0;
                            if (DisplayNegative == false && min == 0)
                            {
                                Graph.ManualMinYSafe = min;
                                Graph.ManualMinRYSafe = min;
                            }
                            else
                            {
                                Graph.ManualMinYSafe = min - padding;
                                Graph.ManualMinRYSafe = min - padding;
                            }
                            Graph.ManualMaxYSafe = max + padding;
                            Graph.ManualMaxRYSafe = max + padding;
                        }
                    }
                }
            }

            // In live mode no redraw is started here.
            if (ChannelDisplayMode != GraphChannelMode.ModeLive)
            {
                Graph.PeFunction.ReinitializeResetImage();
                Graph.Invalidate();
            }
        }

        private void LockAxesItemClicked(object sender, EventArgs e)
        {
            // The menu check mark follows the new AxesLocked value.
            AxesLocked = !AxesLocked;
            itemLockAxes.Checked = AxesLocked;
        }

        private void ShowCursorItemClicked(object sender, EventArgs e)
        {
            // The check mark is set on item index 1 of the settings menu. Listeners are told
            // through OnGraphPropertiesChanged when one is attached.
            Graph.ShowCursor = !Graph.ShowCursor;
            ((ToolStripMenuItem)ContextMenuStripSettings.Items[1]).Checked = Graph.ShowCursor;
            if (OnGraphPropertiesChanged != null)
            {
                OnGraphPropertiesChanged();
            }
        }

        private void AutoScaleAxesItemClicked(object sender, EventArgs e)
        {
            AutoScaleAxes();
        }

        private void AutoScaleLeftAxisItemClicked(object sender, EventArgs e)
        {
            // Maps graph 0, 1 and 2 to left axes 0, 2 and 4. SetManualScaling turns manual off and
            // already calls AutoScaleAxes, and AutoScaleAxis then scales the same axis again.
            int axis = 0;
            if (LastGraphClicked == 0)
            {
                axis = 0;
            }
            else if (LastGraphClicked == 1)
            {
                axis = 2;
            }
            else if (LastGraphClicked == 2)
            {
                axis = 4;
            }
            SetManualScaling(axis, false, true);
            AutoScaleAxis(axis);
        }

        private void AutoScaleRightAxisItemClicked(object sender, EventArgs e)
        {
            // Maps graph 0, 1 and 2 to right axes 1, 3 and 5. Because a right axis never pulls its
            // partner along in SetManualScaling, only this axis leaves manual mode.
            int axis = 1;
            if (LastGraphClicked == 0)
            {
                axis = 1;
            }
            else if (LastGraphClicked == 1)
            {
                axis = 3;
            }
            else if (LastGraphClicked == 2)
            {
                axis = 5;
            }
            SetManualScaling(axis, false, true);
            AutoScaleAxis(axis);
        }

        // enabled or disables manual scaling and rescales if autoscale option is true
        public void SetManualScaling(int axis, bool enabled, bool autoscale)
        {
            // Numbers 0 to 5 are Y axes, and any larger number is treated as the X axis. Menu
            // drop-down items are indexed by axis number.
            if (axis < 6)
            {
                ManualAxes[axis] = enabled;
                ((ToolStripMenuItem)itemManualScaling.DropDownItems[axis]).Checked = ManualAxes[axis];

                // With axes locked, changing a left axis also changes its right partner, so the
                // two sides keep the same mode.
                if (axesLocked && axis % 2 == 0)
                {
                    ManualAxes[axis + 1] = enabled;
                    ((ToolStripMenuItem)itemManualScaling.DropDownItems[axis + 1]).Checked = ManualAxes[axis + 1];
                }

                if (autoscale)
                {
                    // A locked left axis rescales both sides of its graph, so
                    // RescaleWithLockedAxes has the right side's fresh range to merge.
                    if (AxesLocked && axis % 2 == 0)
                        AutoScaleAxes(axis, axis + 1);
                    else
                        AutoScaleAxes(axis);
                }
            }
            else
            {
                ManualXAxis = enabled;
                ((ToolStripMenuItem)itemManualScaling.DropDownItems[axis]).Checked = ManualXAxis;

                if (autoscale)
                {
                    AutoScaleAxes(6);
                }
            }
        }

        // returns whether or not an axis is manually scaling
        private bool GetManualScaling(int axis)
        {
            // Numbers from 6 up report the X axis flag, matching SetManualScaling.
            if (axis < 6)
            {
                return ManualAxes[axis];
            }
            else
            {
                return ManualXAxis;
            }
        }

        private void ManualScalingItemClicked(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // The item's Tag must hold a boxed int axis number. Any other type throws
                // InvalidCastException.
                int axis = (int)item.Tag;
                SetManualScaling(axis, !GetManualScaling(axis), true);
            }
        }

        private void UnzoomGraphItemClicked(object sender, EventArgs e)
        {
            Graph.CustomGraphUnZoom();
        }

        private void EditModeContextMenuItemClicked(object sender, EventArgs e)
        {
            // The edit action runs only after an edit area has been defined on the chart.
            if (Graph.ActionData.EditAreaDefined)
            {
                PerformEditModeAction(Graph.ActionData);
            }
        }
    }
}
