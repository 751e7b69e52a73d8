/*
 * Keeps the on-screen gauges in step with live channel data. A timer tick reads the latest sample
 * for each gauge's channel and skips values that have not changed. Each value is either written
 * straight to the gauge or set as an animation target, and the animation step then interpolates
 * and renders it according to the gauge kind. Gauges, GaugeChannels and GaugeSamples are read with
 * the same index i. Animation progress lives in GaugeAnimationStates, keyed by gauge and timed by
 * animationStopwatch. A channel-list change drops and re-acquires every channel lease on the UI
 * thread.
 */
using DORLATIX.Channels;
using DORLATIX.Controls.Gauges;
using DORLATIX.Diagnostics;
using DORLATIX.Utils;
using DevExpress.XtraGauges.Core.Drawing;
using DevExpress.XtraGauges.Core.Model;
using DevExpress.XtraGauges.Win.Gauges.Circular;
using DevExpress.XtraGauges.Win.Gauges.Digital;
using DevExpress.XtraGauges.Win.Gauges.Linear;
using DevExpress.XtraGauges.Win.Gauges.State;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace DORLATIX.Controls.Managers.Gauges
{
	public partial class GaugeManager : IDisposable
	{
		/// <summary>
		/// Neither id nor added is read; every gauge channel is re-leased whatever changed.
		/// </summary>
		private void OnChannelListChanged(IEnumerable<ChannelID> id, bool added)
		{
			// Off the UI thread the call reposts itself asynchronously with the same arguments and
			// returns at once, so the lease work below only ever runs on the UI thread.
			if (Antifreeze.InvokeRequired)
			{
				Antifreeze.BeginInvoke_Async(new MethodInvoker(delegate
				{
					OnChannelListChanged(id, added);
				}));
			}
			else
			{
				DateTime now = HighAccuracyTimer.Now;
				try
				{
					// Each channel is deactivated in its own try, so an ArgumentException for one
					// channel is swallowed and the rest are still released.
					if (this.LeaseID != Guid.Empty)
					{
						foreach (ChannelID channelID in this.GaugeChannels)
						{
							try
							{
								if (channelID != null)
								{
									ChannelManager.Deactivate(this.LeaseID, channelID);
								}
							}
							catch (ArgumentException)
							{
							}
						}
					}
					// Only non-null channels that ChannelManager still reports as available are
					// re-activated; the rest stay inactive until the next list change. An
					// InvalidOperationException, such as one from GaugeChannels changing during
					// enumeration, abandons both loops, but the timing is still logged.
					foreach (ChannelID channelID in this.GaugeChannels)
					{
						try
						{
							if (channelID != null && ChannelManager.IsAvailable(channelID))
							{
								ChannelManager.Activate(this.LeaseID, channelID);
							}
						}
						catch (ArgumentException)
						{
						}
					}
				}
				catch (InvalidOperationException)
				{
				}
				Logger.WriteLine("OnChannelListChanged() -> Resetting all leases in GaugeManager used {0}ms of UI thread time.", new object[]
				{
					(HighAccuracyTimer.Now - now).TotalMilliseconds
				});
			}
		}

		private void LiveUpdateTimer_Tick(object sender, EventArgs e)
		{
			// Layout is suspended for the whole pass and resumed in the finally block without
			// forcing a layout, so many gauge writes cost one relayout at most.
			GaugeContainer.SuspendLayout();
			Sample sample = null;
			try
			{
				// Starts true when smoothing is slower than instant or a show is running; a show
				// therefore always reaches the animation step below.
				bool useAnimation = SmoothingUpdateSpeed > UPDATE_SPEED_INSTANT || this.isDoingShow;
				for (int i = 0; i < this.Gauges.Count; i++)
				{
					// Gauges are only fed while the manager is active; a gauge with no channel
					// falls to the else branch, which clears its stale sample.
					if (this.GaugeChannels[i] != null && this.active)
					{
						try
						{
							// During a show no samples are read here and only the animation step
							// runs.
							if (!this.isDoingShow)
							{
								if (ChannelManager.TryGetChannelLatestSample(this.GaugeChannels[i], 1, out sample))
								{
									bool sendValue = true;
									// An unchanged value is re-sent at most once every 500 ms.
									// Example: if 12.5 arrives again 300 ms after it was sent it
									// is skipped; at 500 ms it is sent again and the stored time
									// is refreshed.
									if (this.GaugeSamples[i] != null && sample != null)
									{
										sendValue = !this.GaugeSamples[i].Value.Equals(sample.Value);
										if (!sendValue)
										{
											sendValue = (HighAccuracyTimer.Now - this.GaugeSamples[i].Time >= TimeSpan.FromMilliseconds(500.0));
											if (sendValue)
											{
												this.GaugeSamples[i].Time = HighAccuracyTimer.Now;
											}
										}
									}
									if (sendValue)
									{
										if (sample != null)
										{
											double gaugeValue = sample.Value;
											// double.MaxValue is turned into double.MinValue,
											// which SetGaugeValue shows as "NaN" on digital
											// gauges.
											if (gaugeValue == double.MaxValue)
											{
												gaugeValue = double.MinValue;
											}
											// Once any gauge takes the animation path, useAnimation stays
											// true for the rest of the loop so
											// UpdateGaugeAnimations runs this tick.
											if (useAnimation || (this.Gauges[i] is DigitalGauge && GaugeManager.DigitalUpdateRate != 0f && !(this.Gauges[i] is StateIndicatorGauge)))
											{
												useAnimation = true;
												// Stores only the target; the displayed value is
												// written later by UpdateGaugeAnimations in this
												// same tick.
												this.SetGaugeAnimationTarget(this.Gauges[i], gaugeValue);
											}
											else
											{
												this.SetGaugeValue(this.Gauges[i], gaugeValue);
											}
											// Stamps the kept sample with its send time, which the
											// 500 ms repeat check measures against.
											sample.Time = HighAccuracyTimer.Now;
											this.GaugeSamples[i] = sample;
										}
										else if (this.GaugeSamples[i] != null)
										{
											// The channel yielded a null sample after having a
											// value, so the gauge is zeroed once and the stored
											// sample forgotten so it is not zeroed again.
											this.GaugeSamples[i] = null;
											this.SetGaugeValue(this.Gauges[i], 0.0);
										}
									}
								}
							}
						}
						catch (ArgumentException)
						{
							// ArgumentException from reading the channel zeroes the gauge.
							this.SetGaugeValue(this.Gauges[i], 0.0);
						}
					}
					else
					{
						// Runs only while active and only once per lost channel, because the
						// sample is cleared.
						if (this.active && this.GaugeSamples[i] != null)
						{
							this.GaugeSamples[i] = null;
							this.SetGaugeValue(this.Gauges[i], 0.0);
						}
					}
				}
				// Also runs when no new target arrived this tick but earlier animations were still
				// moving, so they finish.
				if (useAnimation || !this.allAnimationsAtTarget)
				{
					this.UpdateGaugeAnimations();
				}
			}
			finally
			{
				GaugeContainer.ResumeLayout(false);
			}
		}

		/// <summary>
		/// Retargeting starts a new leg from the value currently being shown, so a gauge never
		/// jumps back to the old start. A gauge seen for the first time gets start equal to target,
		/// so its first value shows at once.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void SetGaugeAnimationTarget(BaseGauge gauge, double value)
		{
			if (!gauge.IsDisposing)
			{
				GaugeAnimationState animState;
				if (this.GaugeAnimationStates.TryGetValue(gauge, out animState))
				{
					if (animState.targetValue != value)
					{
						animState.isFinished = false;
						// Must run before targetValue is overwritten, because
						// calculateAnimationValue reads the old target.
						animState.startValue = this.calculateAnimationValue(gauge, animState);
						animState.targetValue = value;
						if (gauge is DigitalGauge)
						{
							// Digital gauges keep their old start time until DigitalUpdateRate ms
							// have passed. Example: with a rate of 200 and a new target at 150 ms,
							// the start stays put, so fast changes cannot keep postponing the text
							// switch.
							if (this.animationStopwatch.ElapsedMilliseconds - animState.startTimeTicks >= GaugeManager.DigitalUpdateRate)
							{
								animState.startTimeTicks = this.animationStopwatch.ElapsedMilliseconds;
							}
						}
						else
						{
							animState.startTimeTicks = this.animationStopwatch.ElapsedMilliseconds;
						}
					}
				}
				else
				{
					animState = new GaugeAnimationState();
					animState.startValue = value;
					animState.targetValue = value;
					animState.startTimeTicks = this.animationStopwatch.ElapsedMilliseconds;
					animState.isFinished = false;
					this.GaugeAnimationStates.Add(gauge, animState);
				}
			}
		}

		/// <summary>
		/// Pushes one interpolated value to each unfinished, non-disposing gauge and marks a state
		/// finished once it reaches its target, after which it is skipped. The result is stored in
		/// allAnimationsAtTarget for the next tick, and during a show showCycleEvent is signalled
		/// when nothing is left to wait for.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void UpdateGaugeAnimations()
		{
			bool allAtTarget = true;
			bool noDialOrBarGauge = true;
			foreach (BaseGauge baseGauge in this.GaugeAnimationStates.Keys)
			{
				if (!baseGauge.IsDisposing)
				{
					if (!this.GaugeAnimationStates[baseGauge].isFinished)
					{
						double animatedValue = this.calculateAnimationValue(baseGauge, this.GaugeAnimationStates[baseGauge]);
						if (animatedValue != this.GaugeAnimationStates[baseGauge].targetValue)
						{
							allAtTarget = false;
						}
						else
						{
							this.GaugeAnimationStates[baseGauge].isFinished = true;
						}
						this.SetGaugeValue(baseGauge, animatedValue);
					}
					// Checked for every non-disposing gauge, finished or not.
					if (baseGauge is CircularGauge || baseGauge is LinearGauge)
					{
						noDialOrBarGauge = false;
					}
				}
			}
			this.allAnimationsAtTarget = allAtTarget;
			if (this.isDoingShow & allAtTarget)
			{
				this.showCycleEvent.Set();
			}
			// Also signals when there are no states, or only digital or state gauges, since those
			// show their target without a gradual sweep.
			if (this.isDoingShow && (this.GaugeAnimationStates.Keys.Count == 0 | noDialOrBarGauge))
			{
				this.showCycleEvent.Set();
			}
		}

		/// <summary>
		/// Returns the value for the current stopwatch time and refreshes state.gaugeRange on each
		/// call. If no time has elapsed, the start value is returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private double calculateAnimationValue(BaseGauge gauge, GaugeAnimationState state)
		{
			state.gaugeRange = this.GetGaugeRange(gauge);
			double result = state.startValue;
			double elapsedMs = (double)(this.animationStopwatch.ElapsedMilliseconds - state.startTimeTicks);
			if (elapsedMs > 0.0)
			{
				if (gauge is DigitalGauge)
				{
					// Digital gauges hold the start value until DigitalUpdateRate ms have passed,
					// then jump straight to the target.
					if (elapsedMs > (double)GaugeManager.DigitalUpdateRate)
					{
						result = state.targetValue;
					}
				}
				else
				{
					double jump = Math.Max(state.startValue, state.targetValue) - Math.Min(state.startValue, state.targetValue);
					if (jump > 0.0)
					{
						double rangeShare = jump / state.gaugeRange;
						// The duration grows with the jump's share of the range and is scaled by
						// (1.7 - share), so small moves take longer per unit. Example: range 100,
						// 20 to 70, speed 10 gives share 0.5 and 500 * 1.2 = 600 ms, so at 300 ms
						// the result is 45.
						double durationMs = rangeShare * 100.0 * (double)GaugeManager.SmoothingUpdateSpeed;
						durationMs *= 1.7 - rangeShare;
						double progress = 0.0;
						if (durationMs <= elapsedMs)
						{
							progress = 1.0;
						}
						else
						{
							progress = elapsedMs / durationMs;
						}
						double step = progress * (state.targetValue - state.startValue);
						result += step;
						// Keeps the result from passing the target in either direction.
						if (step >= 0.0)
						{
							if (result > state.targetValue)
							{
								result = state.targetValue;
							}
						}
						else
						{
							if (result < state.targetValue)
							{
								result = state.targetValue;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Renders one value by gauge kind between BeginUpdate and EndUpdate. A
		/// NullReferenceException during rendering is swallowed and the gauge keeps whatever had
		/// already been applied.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void SetGaugeValue(BaseGauge gauge, double value)
		{
			if (gauge != null)
			{
				if (!gauge.IsDisposing)
				{
					try
					{
						gauge.BeginUpdate();
						if (gauge is DigitalGauge)
						{
							bool isUnderRange = false;
							bool isOverRange = false;
							string format = "{0:0.00}";
							int precision = this.GetPrecision(gauge);
							// Precision 0 to 5 picks a format. Precision 6 formats the value right
							// away and keeps the text, and any other precision keeps two decimals.
							switch (precision)
							{
							case 0:
								format = "{0:0}";
								break;
							case 1:
								format = "{0:0.0}";
								break;
							case 2:
								format = "{0:0.00}";
								break;
							case 3:
								format = "{0:0.000}";
								break;
							case 4:
								format = "{0:0.0000}";
								break;
							case 5:
								format = "{0:0.00000}";
								break;
							case 6:
								format = value.ToString("0.000000");
								break;
							}
							// Without a scale minimum the lower limit is 0, so negative values
							// show "UND".
							float? scaleMin = this.GetScaleMin(gauge);
							double lowerLimit = 0.0;
							if (scaleMin != null)
							{
								lowerLimit = (double)scaleMin.Value;
							}
							if (value < lowerLimit && value != double.MaxValue)
							{
								isUnderRange = true;
							}
							string displayText = "";
							// "NaN" takes precedence over "UND" for the sentinel values and for
							// NaN.
							if (value == double.MinValue || value == double.MaxValue || double.IsNaN(value))
							{
								displayText = "NaN";
							}
							else
							{
								if (isUnderRange)
								{
									displayText = "UND";
								}
								else
								{
									if (precision != 6)
									{
										displayText = string.Format(format, value);
									}
									else
									{
										displayText = format;
									}
								}
							}
							if (!isUnderRange)
							{
								// Counts characters except the decimal point against digits plus
								// precision. Example: digits 3, precision 1 and "1234.5" gives 5 >
								// 4, so "OVR".
								int maxLength = this.GetDigits(gauge) + this.GetPrecision(gauge);
								int length;
								if (precision > 0)
								{
									length = displayText.Length - 1;
								}
								else
								{
									length = displayText.Length;
								}
								if (length > maxLength && value != double.MaxValue)
								{
									isOverRange = true;
									displayText = "OVR";
								}
							}
							double range1Limit = this.GetRange1(gauge).Value;
							double range2Limit = this.GetRange2(gauge).Value;
							double range3Limit = this.GetRange3(gauge).Value;
							// Values below the minimum and over-range values are drawn dark gray;
							// otherwise the colour comes from the band between the range limits.
							if (value < lowerLimit | isOverRange)
							{
								(gauge as DigitalGauge).AppearanceOn.ContentBrush = GetOrCreateBrush(Color.DarkGray);
							}
							else
							{
								if (value >= lowerLimit && value < range1Limit)
								{
									Color cachedColor = Color.FromArgb(this.GetColor1(gauge));
									(gauge as DigitalGauge).AppearanceOn.ContentBrush = GetOrCreateBrush(cachedColor);
								}
								else
								{
									if (value >= range1Limit && value < range2Limit)
									{
										Color cachedColor2 = Color.FromArgb(this.GetColor2(gauge));
										(gauge as DigitalGauge).AppearanceOn.ContentBrush = GetOrCreateBrush(cachedColor2);
									}
									else
									{
										if (value >= range2Limit && value < range3Limit)
										{
											Color cachedColor3 = Color.FromArgb(this.GetColor3(gauge));
											(gauge as DigitalGauge).AppearanceOn.ContentBrush = GetOrCreateBrush(cachedColor3);
										}
										else
										{
											if (value >= range3Limit)
											{
												Color cachedColor4 = Color.FromArgb(this.GetColor4(gauge));
												(gauge as DigitalGauge).AppearanceOn.ContentBrush = GetOrCreateBrush(cachedColor4);
											}
										}
									}
								}
							}
							(gauge as DigitalGauge).Text = displayText;
						}
						else
						{
							if (gauge is LinearGauge)
							{
								// The value is clamped to the scale, then split over four scales.
								// Scales below the value's band are pinned at the next bar's
								// anchor (full), the band's scale takes the value, and scales
								// above sit at their own bar's anchor.
								double range1Limit = this.GetRange1(gauge).Value;
								double range2Limit = this.GetRange2(gauge).Value;
								double range3Limit = this.GetRange3(gauge).Value;
								double scaleMinimum = this.GetScaleMin(gauge).Value;
								double scaleMaximum = this.GetScaleMax(gauge).Value;
								if (value < scaleMinimum)
								{
									value = scaleMinimum;
								}
								if (value > scaleMaximum)
								{
									value = scaleMaximum;
								}
								if (value <= range1Limit)
								{
									(gauge as LinearGauge).Scales[0].Value = (float)value;
									(gauge as LinearGauge).Scales[1].Value = (gauge as LinearGauge).RangeBars[1].AnchorValue;
									(gauge as LinearGauge).Scales[2].Value = (gauge as LinearGauge).RangeBars[2].AnchorValue;
									(gauge as LinearGauge).Scales[3].Value = (gauge as LinearGauge).RangeBars[3].AnchorValue;
								}
								else
								{
									if (value > range1Limit && value <= range2Limit)
									{
										(gauge as LinearGauge).Scales[0].Value = (gauge as LinearGauge).RangeBars[1].AnchorValue;
										(gauge as LinearGauge).Scales[1].Value = (float)value;
										(gauge as LinearGauge).Scales[2].Value = (gauge as LinearGauge).RangeBars[2].AnchorValue;
										(gauge as LinearGauge).Scales[3].Value = (gauge as LinearGauge).RangeBars[3].AnchorValue;
									}
									else
									{
										if (value > range2Limit && value <= range3Limit)
										{
											(gauge as LinearGauge).Scales[0].Value = (gauge as LinearGauge).RangeBars[1].AnchorValue;
											(gauge as LinearGauge).Scales[1].Value = (gauge as LinearGauge).RangeBars[2].AnchorValue;
											(gauge as LinearGauge).Scales[2].Value = (float)value;
											(gauge as LinearGauge).Scales[3].Value = (gauge as LinearGauge).RangeBars[3].AnchorValue;
										}
										else
										{
											if (value > range3Limit)
											{
												(gauge as LinearGauge).Scales[0].Value = (gauge as LinearGauge).RangeBars[1].AnchorValue;
												(gauge as LinearGauge).Scales[1].Value = (gauge as LinearGauge).RangeBars[2].AnchorValue;
												(gauge as LinearGauge).Scales[2].Value = (gauge as LinearGauge).RangeBars[3].AnchorValue;
												(gauge as LinearGauge).Scales[3].Value = (float)value;
											}
										}
									}
								}
							}
							else
							{
								if (gauge is CircularGauge)
								{
									(gauge as CircularGauge).Scales[0].Value = (float)value;
								}
								else if (gauge is StateIndicatorGauge)
								{
									double scaleMinimum = this.GetScaleMin(gauge).Value;
									double range1Limit = this.GetRange1(gauge).Value;
									double range2Limit = this.GetRange2(gauge).Value;
									double range3Limit = this.GetRange3(gauge).Value;
									// Bands map to state indices 0, 3, 2 and 1 in rising order.
									if (value < scaleMinimum || value <= range1Limit)
									{
										(gauge as StateIndicatorGauge).Indicators[0].StateIndex = 0;
									}
									else
									{
										if (value > range1Limit && value <= range2Limit)
										{
											(gauge as StateIndicatorGauge).Indicators[0].StateIndex = 3;
										}
										else
										{
											if (value > range2Limit && value <= range3Limit)
											{
												(gauge as StateIndicatorGauge).Indicators[0].StateIndex = 2;
											}
											else
											{
												if (value > range3Limit)
												{
													(gauge as StateIndicatorGauge).Indicators[0].StateIndex = 1;
												}
												else
												{
													// Reached only when no comparison holds, as with a
													// NaN value.
													Logger.Log(string.Format("Invalid state indicator gauge state! min:{0} range1:{1} range2:{2} range3:{3} value:{4}", new object[]
													{
														scaleMinimum,
														range1Limit,
														range2Limit,
														range3Limit,
														value
													}), "");
												}
											}
										}
									}
								}
							}
						}
					}
					catch (NullReferenceException)
					{
					}
					finally
					{
						if (gauge != null)
						{
							// Pairs the earlier BeginUpdate even when rendering threw.
							gauge.EndUpdate();
						}
					}
				}
			}
		}

		/// <summary>
		/// Every gauge bound to id is retitled, so a channel shown on several gauges updates all of
		/// them.
		/// </summary>
		public void SetGaugeTitle1(ChannelID id, string title)
		{
			for (int i = 0; i < this.GaugeChannels.Count; i++)
			{
				if (this.GaugeChannels[i] == id)
				{
					this.Gauges[i].BeginUpdate();
					this.SetTitle1(this.Gauges[i], title);
					this.Gauges[i].EndUpdate();
				}
			}
		}
	}
}
