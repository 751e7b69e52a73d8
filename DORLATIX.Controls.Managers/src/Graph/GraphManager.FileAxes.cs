/*
 * Builds one plotted subset per pair of axis slot and file on the ProEssentials chart.
 * PutFileAxisOnGraph resolves that file's copy of the Y and X channel IDs and resets the AxisInfo
 * statistics in axisValues. It then picks the left or right axis, styling and an optional
 * AFR/lambda reference line, and loads, smooths and writes the samples into Xii/Yii while
 * collecting min, max, average and area. For live data, OnChannelChanged keeps the latest sample
 * per Y slot, passed through lowPassFilter (which SmoothDataRC also applies to whole arrays), and
 * SetupGraphAxesAndSubsetsForLiveMode stacks up to three graphs of two subsets each.
 */
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Graph;
using DORLATIX.Diagnostics;
using DORLATIX.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Gigasoft.ProEssentials.Enums;

namespace DORLATIX.Controls.Managers.Graph {
	public partial class GraphManager : INotifyPropertyChanged, IDisposable {
		/// <summary>
		/// Each file index gets its own primary colour for left-axis subsets, so traces from
		/// several files stay apart on the same graph.
		/// </summary>
		public System.Drawing.Color GetLeftAxisColor(byte fileIdx) {
			return ChannelColors.GetPrimaryColor(fileIdx);
		}

		/// <summary>
		/// Right-axis subsets of a file use the secondary colour, keeping them distinct from the
		/// same file's left-axis trace.
		/// </summary>
		public System.Drawing.Color GetRightAxisColor(byte fileIdx) {
			return ChannelColors.GetSecondaryColor(fileIdx);
		}

		/// <summary>
		/// Fills the subset for axis slot axisIdx (0-5) and one file. If there is no Y channel it
		/// only styles an empty subset; if the channel is unavailable or has no samples, it returns
		/// before writing any points, so that subset's Xii/Yii keep whatever they held before.
		/// </summary>
		private void PutFileAxisOnGraph(int axisIdx /*int: 0-5*/, byte fileIndex, List<byte> fileIndices) {
			Sample XPrevSample = null;
			Sample XNextSample = null;
			// Chart subset index for this axis slot and file; all colour, line type and data
			// writes below use it.
			int WorkingAxis = GetPeGraphSubsetIndex(axisIdx, fileIndex);
			// Lookup entries are created on first use and reused on later calls, so the same
			// AxisInfo object is reset and refilled each time.
			if (!axisValues.ContainsKey(axisIdx)) {
				axisValues.Add(axisIdx, new FileIndexAxisInfoLookupDictionary());
			}

			if (!axisValues[axisIdx].ContainsKey(fileIndex)) {
				axisValues[axisIdx].Add(fileIndex, new AxisInfo());
			}

			// Copies of the configured channel IDs are retargeted to this file, so the shared
			// YChannelIDs/XChannelID are not changed.
			ChannelID Y = null;
			if (YChannelIDs[axisIdx] != null) {
				Y = new ChannelID(YChannelIDs[axisIdx]);
				Y.FileIndex = fileIndex;
			}

			ChannelID X = null;
			if (XChannelID != null) {
				X = new ChannelID(XChannelID);
				X.FileIndex = fileIndex;
			} else {
				Graph.XaxisIsTime = true;
			}

			AxisInfo axisInfo = axisValues[axisIdx][fileIndex];
			axisInfo.YChannel = Y;
			axisInfo.XChannel = X;
			// Sentinels that any real sample replaces: the first valid value is both the new max
			// and the new min.
			axisInfo.YMax = double.MinValue;
			axisInfo.YMin = double.MaxValue;
			axisInfo.XatYMax = double.MinValue;
			axisInfo.XatYMin = double.MaxValue;
			axisInfo.Auc = 0.0;

			try {
				axisInfo.SubsetIndex = WorkingAxis;
			}
			catch (Exception ex) {
				Logger.Log(ex, "error setting CurrentSubsetInfo.SubsetIndex in GraphManager");
			}

			bool rightAxis = false;
			int WorkingGraph;

			// Returns the stacked graph index for this slot and reports through rightAxis whether
			// the subset belongs to that graph's right Y axis.
			WorkingGraph = CalculateWorkingAxisFromAxisID(axisIdx, ref rightAxis);
			Graph.PeGrid.WorkingAxis = WorkingGraph;

			if (DisplayAuc) {
				Graph.PePlot.Methods[WorkingAxis] = SGraphPlottingMethods.Area;
				Graph.PePlot.Option.LineShadows = false;
				Graph.PePlot.DataShadows = DataShadows.None;
			} else {
				Graph.PePlot.Methods[WorkingAxis] = SGraphPlottingMethods.Line;
			}

			if (rightAxis) {
				// Right-axis subsets get the 1000 offset on their plotting method; the same offset
				// is added to the reference line type below.
				Graph.PePlot.Methods[WorkingAxis] += 1000;
			}

			if (YChannelIDs[axisIdx] != null) {
				try {
					if (rightAxis) {
						Graph.PeGrid.Option.ShowRYAxis = ShowAxis.Show;
					} else {
						Graph.PeGrid.Option.ShowYAxis = ShowAxis.Show;
					}

					// The reference line is drawn only for AFR or lambda channels with the
					// reference line enabled. The selected AFR unit decides whether the AFR or the
					// lambda value is used. airFuelMarkerCount is the next free annotation slot
					// and advances once per line added.
					Unit selectedUnitType = DORLATIX.Channels.Units.UnitsManager.GetSelectedUnit(DORLATIX.Channels.Units.UnitType.AirFuelRatio);
					if (YChannelIDs[axisIdx].ChannelType == ChannelTypeID.AirFuelRatio || YChannelIDs[axisIdx].ChannelType == ChannelTypeID.Lambda) {
						if (selectedUnitType.Id.SpecificType == (int)AirToFuelRatioType.eAFR && AfrReferenceLineEnabled == true) {
							Graph.PeAnnotation.Line.YAxis[airFuelMarkerCount] = AfrReferenceLineValue;
							Graph.PeAnnotation.Line.YAxisType[airFuelMarkerCount] = LineAnnotationType.Dash;
							if (rightAxis) {
								Graph.PeAnnotation.Line.YAxisType[airFuelMarkerCount] += 1000;
							}
							Graph.PeAnnotation.Line.YAxisColor[airFuelMarkerCount] = System.Drawing.Color.FromArgb(198, 0, 0);
							Graph.PeAnnotation.Line.YAxisText[airFuelMarkerCount] = "";
							Graph.PeAnnotation.Line.YAxisAxis[airFuelMarkerCount] = WorkingGraph;
							Graph.PeAnnotation.Line.YAxisInFront[airFuelMarkerCount] = AnnotationInFront.InFront;
							airFuelMarkerCount++;
						}
						else if (selectedUnitType.Id.SpecificType == (int)AirToFuelRatioType.eLambda && AfrReferenceLineEnabled == true) {
							Graph.PeAnnotation.Line.YAxis[airFuelMarkerCount] = LambdaReferenceLineValue;
							Graph.PeAnnotation.Line.YAxisType[airFuelMarkerCount] = LineAnnotationType.Dash;
							if (rightAxis) {
								Graph.PeAnnotation.Line.YAxisType[airFuelMarkerCount] += 1000;
							}
							Graph.PeAnnotation.Line.YAxisColor[airFuelMarkerCount] = System.Drawing.Color.FromArgb(198, 0, 0);
							Graph.PeAnnotation.Line.YAxisText[airFuelMarkerCount] = "";
							Graph.PeAnnotation.Line.YAxisAxis[airFuelMarkerCount] = WorkingGraph;
							Graph.PeAnnotation.Line.YAxisInFront[airFuelMarkerCount] = AnnotationInFront.InFront;
							airFuelMarkerCount++;
						}
					}

					if (rightAxis) {
						Graph.PeColor.SubsetColors[WorkingAxis] = GetRightAxisColor(fileIndex);
					} else {
						Graph.PeColor.SubsetColors[WorkingAxis] = GetLeftAxisColor(fileIndex);
					}
					// Area mode reuses the file colour with alpha 100 of 255, so overlapping
					// filled areas stay visible.
					if (DisplayAuc) {
						Graph.PeColor.SubsetColors[WorkingAxis] = System.Drawing.Color.FromArgb(100, Graph.PeColor.SubsetColors[WorkingAxis]);
					}

					// An unavailable Y channel leaves the subset styled but without data.
					if (!axisInfo.YChannel.IsAvailable()) {
						return;
					}

					bool useSelColor = (axisInfo.YChannel != null) && ChannelManager.GetChannelIsSelected(axisInfo.YChannel);
					// With dotted right axes enabled, right-axis lines are turned into dashed
					// forms of the selected or unselected line type; left-axis lines keep the
					// plain types.
					if (UseDottedRightAxisLine) {
						if (rightAxis) {
							if (useSelColor) {
								Graph.PeLegend.SubsetLineTypes[WorkingAxis] = LineType_SolidToDashDotDot(SelectedLineType);
							} else {
								Graph.PeLegend.SubsetLineTypes[WorkingAxis] = LineType_SolidToDashDotDot(UnselectedLineType);
							}							
						} else {
							if (useSelColor) {
								Graph.PeLegend.SubsetLineTypes[WorkingAxis] = SelectedLineType;
							} else {
								Graph.PeLegend.SubsetLineTypes[WorkingAxis] = UnselectedLineType;
							}
						}
					} else {
						if (useSelColor) {
							Graph.PeLegend.SubsetLineTypes[WorkingAxis] = SelectedLineType;
						} else {
							Graph.PeLegend.SubsetLineTypes[WorkingAxis] = UnselectedLineType;
						}
					}
					Graph.PeLegend.SubsetPointTypes[WorkingAxis] = PointType.Dot;

					List<Sample> ysamples = null;
					List<Sample> xsamples = null;
					List<Sample> samples = null;
					if (XChannelID != null) {
						// Both channels must be available with at least one sample each, otherwise
						// nothing is plotted for this subset.
						if (!ChannelManager.IsAvailable(axisInfo.XChannel) || ChannelManager.GetChannelNumSamples(axisInfo.XChannel) <= 0 || ChannelManager.GetChannelNumSamples(axisInfo.YChannel) <= 0) {
							return;
						}

						string xName = axisInfo.XChannelName;
						if (XChannelID != null && XChannelID.SourceType == SourceTypeID.UserCalculation && xName != null) {
							xName = string.Format(USER_CHANNEL_FORMAT, xName);
						}

						// Unit abbreviations come from the first sample's unit and stay empty when
						// there is none, so no empty "()" is added to the label.
						string xUnitString = "";   //0.9.4a to fix "XXXXXX" issue
						if (ChannelManager.GetChannelNumSamples(axisInfo.XChannel) > 0) {
							xUnitString = DORLATIX.Channels.Units.UnitsManager.GetSelectedUnitAbreviation(ChannelManager.GetChannelSampleAtIndex(axisInfo.XChannel, 0).UnitId);
						}

						string yName = axisInfo.YChannelName;
						if (Y != null && Y.SourceType == SourceTypeID.UserCalculation && yName != null) {
							yName = string.Format(USER_CHANNEL_FORMAT, yName);
						}

						string yUnitString = "";    //0.9.4a to fix "XXXXXX" issue
						if (ChannelManager.GetChannelNumSamples(axisInfo.YChannel) > 0) {
							yUnitString = DORLATIX.Channels.Units.UnitsManager.GetSelectedUnitAbreviation(ChannelManager.GetChannelSampleAtIndex(axisInfo.YChannel, 0).UnitId);
						}

						if (xUnitString != string.Empty) {
							xName += " (" + xUnitString + ")";
						}
						if (yUnitString != string.Empty) {
							yName += " (" + yUnitString + ")";
						}
						Graph.PeString.XAxisLabel = xName;
						if (rightAxis) {
							Graph.PeString.RYAxisLabel = yName;
						}
						else {
							Graph.PeString.YAxisLabel = yName;
						}

						// Sample lists are copied into new lists before CustomFilterChannelData
						// handlers get them, so handlers change only these copies, not the lists
						// ChannelManager returned.
						ysamples = new List<Sample>(ChannelManager.GetAllChannelSamples(axisInfo.YChannel));
						CustomFilterChannelData?.Invoke(this, new CustomFilterChannelDataEventArgs(axisInfo.YChannel, ysamples));

						xsamples = new List<Sample>(ChannelManager.GetAllChannelSamples(axisInfo.XChannel));
						CustomFilterChannelData?.Invoke(this, new CustomFilterChannelDataEventArgs(axisInfo.XChannel, xsamples));

						// Builds one X-axis point per Y sample: it has the Y sample's time and the
						// X channel's value at that time. XPrevSample/XNextSample are passed by
						// ref and carried from one lookup to the next.
						samples = new List<Sample>(new Sample[ysamples.Count]);

						for (int g = 0; g < ysamples.Count; g++) {
							samples[g] = new Sample();
							samples[g].Time = ysamples[g].Time;
							samples[g].SetValue(Channel.GetValueAtTime(xsamples, ysamples[g].Time, ref XPrevSample, ref XNextSample, false), null);
						}
					} else {
						// In time mode the X axis is always labelled in milliseconds, whatever the
						// Y channel.
						UnitID xUnits = Unit.Time.ms;
						string xUnitString = DORLATIX.Channels.Units.UnitsManager.GetSelectedUnitAbreviation(xUnits);		//this should be same for all channels
						string xName = DORLATIX.Channels.Units.UnitsManager.GetUnitTypeName(xUnits);             //this should be same for all channels

						string yName = axisInfo.YChannelName;
						if (Y != null && Y.SourceType == SourceTypeID.UserCalculation && yName != null) {
							yName = string.Format(USER_CHANNEL_FORMAT, yName);
						}
						string yUnitString = "";    //0.9.4a to fix "XXXXXX" issue
						if (ChannelManager.GetChannelNumSamples(axisInfo.YChannel) > 0) {
							yUnitString = DORLATIX.Channels.Units.UnitsManager.GetSelectedUnitAbreviation(ChannelManager.GetChannelSampleAtIndex(axisInfo.YChannel, 0).UnitId);
						}

						if (xUnitString != string.Empty) {
							xName += " (" + xUnitString + ")";
						}
						if (yUnitString != string.Empty) {
							yName += " (" + yUnitString + ")";
						}

						Graph.PeString.XAxisLabel = xName;
						if (rightAxis) {
							Graph.PeString.RYAxisLabel = yName;
						} else {
							Graph.PeString.YAxisLabel = yName;
						}

						Graph.TimeUnitsText = xUnitString;

						ysamples = new List<Sample>(ChannelManager.GetAllChannelSamples(axisInfo.YChannel));

						if (ysamples.Count > 0) {
							CustomFilterChannelData?.Invoke(this, new CustomFilterChannelDataEventArgs(axisInfo.YChannel, ysamples));
							samples = new List<Sample>(new Sample[ysamples.Count]);

							for (int g = 0; g < samples.Count; g++) {
								if (ysamples[g] != null) {
									samples[g] = new Sample();
									samples[g].Time = ysamples[g].Time;
									// Converts the sample time to milliseconds; for example,
									// 25,000 ticks give 2.5 ms. Null Y samples leave their slot in
									// samples null.
									double doubleDateTime = ysamples[g].Time.Ticks / (double)TimeSpan.TicksPerMillisecond;
									samples[g].SetValue(doubleDateTime, xUnits);
								}
							}
						}
					}
					// j is declared outside the loop so the padding loop further down continues
					// from the first point not written.
					int j = 0;
					if (samples != null && ysamples != null) {
						// Xvals holds the smoothed Y-channel values, which become the chart's Y
						// data; yy holds the X-axis values.
						double[] Xvals = null;
						double[] Ydoubs = new double[ysamples.Count];
						DateTime[] Yxdates = new DateTime[ysamples.Count];

						for (int i = 0; i < ysamples.Count; i++) {
							Ydoubs[i] = ysamples[i].UnconvertedValue;
							Yxdates[i] = ysamples[i].Time;
						}
						// Legacy mode smooths the whole series in one call; otherwise
						// GetSmoothedPoint is evaluated for each index with the same smoothing
						// setting.
						if (useLegacySmoothing) {
							Xvals = Functions.SmoothDataFT(Ydoubs, Yxdates, smoothing);
						}
						else {
							Xvals = new double[ysamples.Count];
							for (int i = 0; i < ysamples.Count; i++) {
								Xvals[i] = Functions.GetSmoothedPoint(Ydoubs, Yxdates, i, smoothing);
							}
						}

						double[] yy = null;
						// X-channel values are smoothed the same way as Y; time values in
						// milliseconds are used as they are.
						if (axisInfo.XChannel != null) {
							Yxdates = null;

							Ydoubs = new double[samples.Count];
							Yxdates = new DateTime[samples.Count];
							for (int i = 0; i < samples.Count; i++) {
								Ydoubs[i] = samples[i].UnconvertedValue;
								Yxdates[i] = samples[i].Time;
							}
							if (useLegacySmoothing) {
								yy = Functions.SmoothDataFT(Ydoubs, Yxdates, smoothing);
							} else {
								yy = new double[samples.Count];
								for (int i = 0; i < samples.Count; i++) {
									yy[i] = Functions.GetSmoothedPoint(Ydoubs, Yxdates, i, smoothing);
								}
							}
						} else {
							yy = new double[samples.Count];
							for (int i = 0; i < samples.Count; i++) {
								yy[i] = samples[i].UnconvertedValue;
							}
						}

						// prevYval holds the previous X-axis value and prevXval the previous Y
						// value, matching the swapped roles of val and xval below.
						double prevYval = 0.0; //start Y axis value
						double prevXval = 0.0; //start x axis value
						double averageY = 0.0;
						for (; j < samples.Count; j++) {
							// double.MaxValue serves as the "no value" marker; a point stays
							// MaxValue when the smoothed value is NaN, infinite or the raw sample
							// is invalid.
							double xval = double.MaxValue;
							if (Xvals[j] != double.MaxValue && !double.IsNaN(Xvals[j]) && !double.IsInfinity(Xvals[j]) && ysamples[j].IsValid()) {
								xval = DORLATIX.Channels.Units.UnitsManager.ConvertToSelected(ysamples[j].UnitId, Xvals[j]);
							}
							double val = DORLATIX.Channels.Units.UnitsManager.ConvertToSelected(samples[j].UnitId, yy[j]);

							// Skipped points add nothing to averageY but are still counted when
							// the sum is divided by samples.Count.
							if (xval != double.MaxValue && !xval.IsNan()) {
								averageY += xval;
							}

							// Math.Max with a MaxValue marker would give MaxValue, so that result
							// is discarded; Math.Min with the marker keeps the old minimum, so no
							// check is needed there.
							double yMax = Math.Max(axisInfo.YMax, xval);
							if (yMax != double.MaxValue) {
								axisInfo.YMax = yMax;
							}
							double yMin = Math.Min(axisInfo.YMin, xval);
							axisInfo.YMin = yMin;
							if (yMax == xval && xval != double.MaxValue && val != double.MinValue && !double.IsNaN(val) && val != double.MaxValue) {
								axisInfo.XatYMax = val;
							}
							if (yMin == xval && val != double.MaxValue && !double.IsNaN(val) && val != double.MaxValue) {
								axisInfo.XatYMin = val;
							}

							// Trapezoid area under the curve, counted only when both neighbouring
							// points are valid and both Y values are at least 0. For example,
							// going from x=0, y=2 to x=10, y=4 gives 10*(4-2)/2 + 10*2 = 30, which
							// equals (2+4)/2*10.
							if (j > 0 && (val != double.MaxValue) && !double.IsNaN(val) && (prevYval != double.MaxValue) && !double.IsNaN(prevYval) && (xval != double.MaxValue) && !double.IsNaN(xval) && (prevXval != double.MaxValue) && !double.IsNaN(prevXval) && xval >= 0f && prevXval >= 0f) {
								double Xdiff = val - prevYval;
								if (xval < prevXval) {
									axisInfo.Auc += Xdiff * (prevXval - xval) / 2;
									axisInfo.Auc += Xdiff * xval;
								} else if (prevXval < xval) {
									axisInfo.Auc += Xdiff * (xval - prevXval) / 2;
									axisInfo.Auc += Xdiff * prevXval;
								} else {
									axisInfo.Auc += Xdiff * xval;
								}

							}

							// Xii gets the X-axis value (time in ms or the X channel) and Yii gets
							// the smoothed Y value.
							Graph.PeData.Xii[WorkingAxis, j] = val;
							Graph.PeData.Yii[WorkingAxis, j] = xval;
							prevXval = xval;
							prevYval = val;
						}
						axisInfo.AverageY = averageY / samples.Count;
					}
					// Points left over up to the chart's point count are set to MaxValue, so data
					// from an earlier, longer load is not drawn.
					for (; j < Graph.PeData.Points; j++) {
						Graph.PeData.Xii[WorkingAxis, j] = double.MaxValue;
						Graph.PeData.Yii[WorkingAxis, j] = double.MaxValue;
					}
				} catch (System.ArgumentException ex) {
					DORLATIX.Diagnostics.Logger.Log(ex, "Error in PutFileAxisOnGraph!");

					// On an ArgumentException the whole subset is blanked with MaxValue rather
					// than left half written.
					for (int i = 0; i < Graph.PeData.Points; i++) {
						Graph.PeData.Xii[WorkingAxis, i] = double.MaxValue;
						Graph.PeData.Yii[WorkingAxis, i] = double.MaxValue;
					}
				}
			} else {    // Y channel not available, draw a blank subset
				// Without a Y channel the subset gets thin solid styling and the file colour for
				// its side, but no data points are written.
				rightAxis = false;
				Graph.PeGrid.WorkingAxis = CalculateWorkingAxisFromAxisID(axisIdx, ref rightAxis);
				Graph.PeLegend.SubsetLineTypes[WorkingAxis] = LineType.ThinSolid;
				Graph.PeLegend.SubsetPointTypes[WorkingAxis] = PointType.Dot;
				if (rightAxis) {
					Graph.PeColor.SubsetColors[WorkingAxis] = GetRightAxisColor(fileIndex);
					return;
				}
				Graph.PeColor.SubsetColors[WorkingAxis] = GetLeftAxisColor(fileIndex);
			}
		}

		/// <summary>
		/// Maps solid line types to their dashed counterparts: thin and extra-extra-thin become
		/// Dash, the others become DashDotDot forms. Any other type is returned unchanged.
		/// </summary>
		private LineType LineType_SolidToDashDotDot(LineType t) {
			switch (t) {
				case LineType.ThinSolid:
				case LineType.ExtraExtraThinSolid: {
					t = LineType.Dash;
					break;
				}
				case LineType.MediumSolid: {
					t = LineType.MediumDashDotDot;
					break;
				}
				case LineType.ThickSolid: {
					t = LineType.ThickDashDotDot;
					break;
				}
				case LineType.ExtraExtraThickSolid: {
					t = LineType.ExtraThickDashDotDot;
					break;
				}
			}
			return t;
		}

		/// <summary>
		/// Records the latest live sample. A sample of the X channel is stored as is. For each Y
		/// slot with this channel (several slots can match), the raw sample is stored as well as a
		/// low-pass-filtered copy that is blended from the previous raw value. Any exception is
		/// swallowed.
		/// </summary>
		private void OnChannelChanged(DORLATIX.Channels.ChannelID chanID, Sample sample) {
			try {
				if (chanID == XChannelID) {
					XRecentSample = sample;
				}
				else {
					for (int index = 0; index < 6; ++index) {
						if (chanID == YChannelIDs[index]) {
							if (YRecentSamplesUnsmoothed[index] != null) {
								// The interval is taken from the Seconds and Milliseconds parts of
								// the gap between the new sample and the last filtered sample.
								TimeSpan timeSpan = sample.Time - YRecentSamples[index].Time;
								double sec = timeSpan.Seconds + (double)timeSpan.Milliseconds / 1000.0;
								YRecentSamples[index] = sample.Clone();
								YRecentSamples[index].UnconvertedValue = lowPassFilter(YRecentSamplesUnsmoothed[index].UnconvertedValue, sample.UnconvertedValue, sec);
							}
							else
								YRecentSamples[index] = sample.Clone();
							YRecentSamplesUnsmoothed[index] = sample.Clone();
						}
					}
				}
			}
			catch (Exception) {
			}
		}

		/// <summary>
		/// Runs lowPassFilter along an array in time order. With smoothing at 0 or below, the raw
		/// values are copied. Otherwise data must hold at least one element, because data[0] is
		/// read to seed the time.
		/// </summary>
		private double[] SmoothDataRC(Sample[] data) {
			double[] smoothed = new double[data.Length];
			if (smoothing > 0) {
				double recentVal = double.MaxValue;
				DateTime time = data[0].Time;
				for (int index = 0; index < data.Length; ++index) {
					double unconvertedValue = data[index].UnconvertedValue;
					// An invalid value (MaxValue or NaN), whether the current value or the one
					// carried over, restarts the filter: the raw value is stored and the next
					// valid sample begins from it without blending.
					if (unconvertedValue != double.MaxValue && !double.IsNaN(unconvertedValue) && (recentVal != double.MaxValue && !double.IsNaN(recentVal))) {
						TimeSpan timeSpan = data[index].Time - time;
						double interval = (double)timeSpan.Seconds + (double)timeSpan.Milliseconds / 1000.0;
						recentVal = lowPassFilter(recentVal, unconvertedValue, interval);
						time = data[index].Time;
					}
					else {
						recentVal = data[index].UnconvertedValue;
						time = data[index].Time;
					}
					smoothed[index] = recentVal;
				}
			}
			else {
				for (int index = 0; index < data.Length; ++index)
					smoothed[index] = data[index].UnconvertedValue;
			}
			return smoothed;
		}


		/// <summary>
		/// First-order RC filter: weight = interval/(tau+interval). For example, smoothing 5 gives
		/// tau 0.1, and an interval of 0.1 s gives weight 0.5, so a previous value of 10 and a
		/// current value of 20 give 15. Any smoothing level other than 2 to 5 uses tau 0.005.
		/// </summary>
		private double lowPassFilter(double recentVal, double currentVal, double interval) {
			double tau = 0.005;
			if (smoothing == 2)
				tau = 1.0 / 100.0;
			else if (smoothing == 3)
				tau = 0.025;
			else if (smoothing == 4)
				tau = 0.05;
			else if (smoothing == 5)
				tau = 0.1;
			double weight = interval / (tau + interval);
			return recentVal + weight * (currentVal - recentVal);
		}

		#region Time axis controls
		/// <summary>
		/// Sets up live mode with two subsets per graph and up to three stacked graphs. Proportions
		/// are rewritten only when numGraphs differs from oldNumGraphs, so repeated calls with the
		/// same count leave them as they are. The three-graph split 0.37/0.37/0.26 adds up to 1.
		/// </summary>
		private void SetupGraphAxesAndSubsetsForLiveMode() {
			Graph.PeGrid.MultiAxesSubsets.Clear();

			Graph.PeData.Subsets = 2 * numGraphs;

			for (int axisIdx = 0; axisIdx < numGraphs; axisIdx++) {
				Graph.PeGrid.WorkingAxis = axisIdx;
			}

			if (numGraphs == 1) {
				Graph.PeGrid.MultiAxesSubsets[0] = 2;
				if (numGraphs != oldNumGraphs) {
					Graph.PeGrid.MultiAxesProportions[0] = 1f;
					oldNumGraphs = numGraphs;
				}
			} else if (numGraphs == 2) {
				Graph.PeGrid.MultiAxesSubsets[0] = 2;
				Graph.PeGrid.MultiAxesSubsets[1] = 2;
				if (numGraphs != oldNumGraphs) {
					Graph.PeGrid.MultiAxesProportions[0] = 0.5f;
					Graph.PeGrid.MultiAxesProportions[1] = 0.5f;
					oldNumGraphs = numGraphs;
				}
			} else if (numGraphs > 2) {
				Graph.PeGrid.MultiAxesSubsets[0] = 2;
				Graph.PeGrid.MultiAxesSubsets[1] = 2;
				Graph.PeGrid.MultiAxesSubsets[2] = 2;
				if (numGraphs != oldNumGraphs) {
					Graph.PeGrid.MultiAxesProportions[0] = 0.37f;
					Graph.PeGrid.MultiAxesProportions[1] = 0.37f;
					Graph.PeGrid.MultiAxesProportions[2] = 0.26f;
					oldNumGraphs = numGraphs;
				}
			}

			// All six subsets are styled whatever numGraphs is: right-axis ones are blue with the
			// 1000 method offset, left-axis ones red, both extra thick.
			for (int i = 0; i < 6; i++) {
				bool rightAxis = false;
				CalculateWorkingAxisFromAxisID(i, ref rightAxis);
				Graph.PePlot.Methods[i] = SGraphPlottingMethods.Line;
				if (rightAxis) {
					Graph.PePlot.Methods[i] += 1000;
					Graph.PeColor.SubsetColors[i] = System.Drawing.Color.Blue;
					Graph.PeLegend.SubsetLineTypes[i] = LineType.ExtraThickSolid;
				} else {
					Graph.PeColor.SubsetColors[i] = System.Drawing.Color.Red;
					Graph.PeLegend.SubsetLineTypes[i] = LineType.ExtraThickSolid;
				}
			}
		}
		#endregion
	}
}
