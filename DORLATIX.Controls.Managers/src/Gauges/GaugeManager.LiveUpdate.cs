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
		private void OnChannelListChanged(IEnumerable<ChannelID> id, bool added)
		{
			// The lease reset touches UI-owned state, so calls from other threads are posted back
			// to the UI thread.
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
					// Leases are dropped before reactivation so channels that became unavailable
					// are not kept; Guid.Empty means no lease has been taken yet.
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
			// Layout is suspended across all gauge updates and always resumed in finally.
			GaugeContainer.SuspendLayout();
			Sample sample = null;
			try
			{
				bool flag = SmoothingUpdateSpeed > UPDATE_SPEED_INSTANT || this.isDoingShow;
				for (int i = 0; i < this.Gauges.Count; i++)
				{
					if (this.GaugeChannels[i] != null && this.active)
					{
						try
						{
							if (!this.isDoingShow)
							{
								if (ChannelManager.TryGetChannelLatestSample(this.GaugeChannels[i], 1, out sample))
								{
									bool flag2 = true;
									// Resend an unchanged value only every 500 ms; the stored
									// sample's time is refreshed so the next resend waits another
									// 500 ms.
									if (this.GaugeSamples[i] != null && sample != null)
									{
										flag2 = !this.GaugeSamples[i].Value.Equals(sample.Value);
										if (!flag2)
										{
											flag2 = (HighAccuracyTimer.Now - this.GaugeSamples[i].Time >= TimeSpan.FromMilliseconds(500.0));
											if (flag2)
											{
												this.GaugeSamples[i].Time = HighAccuracyTimer.Now;
											}
										}
									}
									if (flag2)
									{
										if (sample != null)
										{
											double num = sample.Value;
											// double.MaxValue is remapped to MinValue so it shows
											// as NaN on digital gauges instead of being exempted
											// from the under-range and over-range checks.
											if (num == double.MaxValue)
											{
												num = double.MinValue;
											}
											// Once any gauge takes the animation path, flag stays
											// true for the rest of the loop so
											// UpdateGaugeAnimations runs this tick.
											if (flag || (this.Gauges[i] is DigitalGauge && GaugeManager.DigitalUpdateRate != 0f && !(this.Gauges[i] is StateIndicatorGauge)))
											{
												flag = true;
												this.SetGaugeAnimationTarget(this.Gauges[i], num);
											}
											else
											{
												this.SetGaugeValue(this.Gauges[i], num);
											}
											sample.Time = HighAccuracyTimer.Now;
											this.GaugeSamples[i] = sample;
										}
										else if (this.GaugeSamples[i] != null)
										{
											this.GaugeSamples[i] = null;
											this.SetGaugeValue(this.Gauges[i], 0.0);
										}
									}
								}
							}
						}
						catch (ArgumentException)
						{
							this.SetGaugeValue(this.Gauges[i], 0.0);
						}
					}
					else
					{
						if (this.active && this.GaugeSamples[i] != null)
						{
							this.GaugeSamples[i] = null;
							this.SetGaugeValue(this.Gauges[i], 0.0);
						}
					}
				}
				// Animations are advanced while any gauge has not reached its target, even on
				// ticks with no new samples.
				if (flag || !this.allAnimationsAtTarget)
				{
					this.UpdateGaugeAnimations();
				}
			}
			finally
			{
				GaugeContainer.ResumeLayout(false);
			}
		}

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
						// Restart from the currently displayed value rather than the old start, so
						// a retarget mid-animation does not jump back.
						animState.startValue = this.calculateAnimationValue(gauge, animState);
						animState.targetValue = value;
						// For digital gauges the start time is only reset once the previous hold
						// period has passed, so frequent new targets cannot keep postponing the
						// display update.
						if (gauge is DigitalGauge)
						{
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

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void UpdateGaugeAnimations()
		{
			bool flag = true;
			bool flag2 = true;
			foreach (BaseGauge baseGauge in this.GaugeAnimationStates.Keys)
			{
				if (!baseGauge.IsDisposing)
				{
					if (!this.GaugeAnimationStates[baseGauge].isFinished)
					{
						double num = this.calculateAnimationValue(baseGauge, this.GaugeAnimationStates[baseGauge]);
						if (num != this.GaugeAnimationStates[baseGauge].targetValue)
						{
							flag = false;
						}
						else
						{
							this.GaugeAnimationStates[baseGauge].isFinished = true;
						}
						this.SetGaugeValue(baseGauge, num);
					}
					if (baseGauge is CircularGauge || baseGauge is LinearGauge)
					{
						flag2 = false;
					}
				}
			}
			// During a show, the cycle event is signalled once every animation has reached its
			// target.
			this.allAnimationsAtTarget = flag;
			if (this.isDoingShow & flag)
			{
				this.showCycleEvent.Set();
			}
			// Also signal when there are no animated gauges or none are dial or bar gauges, since
			// only those move visibly.
			if (this.isDoingShow && (this.GaugeAnimationStates.Keys.Count == 0 | flag2))
			{
				this.showCycleEvent.Set();
			}
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private double calculateAnimationValue(BaseGauge gauge, GaugeAnimationState state)
		{
			state.gaugeRange = this.GetGaugeRange(gauge);
			double result = state.startValue;
			double num = (double)(this.animationStopwatch.ElapsedMilliseconds - state.startTimeTicks);
			// Animation progress grows linearly with elapsed time over a duration scaled by the
			// jump's share of the gauge range, e.g. range 100, jump 50: share 0.5, speed 10 gives
			// 0.5*100*10*(1.7-0.5) = 600 ms.
			if (num > 0.0)
			{
				if (gauge is DigitalGauge)
				{
					// Digital gauges do not interpolate; they hold the start value until
					// DigitalUpdateRate milliseconds pass, then jump to the target.
					if (num > (double)GaugeManager.DigitalUpdateRate)
					{
						result = state.targetValue;
					}
				}
				else
				{
					double num2 = Math.Max(state.startValue, state.targetValue) - Math.Min(state.startValue, state.targetValue);
					if (num2 > 0.0)
					{
						double num3 = num2 / state.gaugeRange;
						double num4 = num3 * 100.0 * (double)GaugeManager.SmoothingUpdateSpeed;
						// The 1.7 - share factor shortens large jumps relative to small ones; a
						// full-range jump runs 0.7 of its linear duration.
						num4 *= 1.7 - num3;
						double num5 = 0.0;
						if (num4 <= num)
						{
							num5 = 1.0;
						}
						else
						{
							num5 = num / num4;
						}
						double num6 = num5 * (state.targetValue - state.startValue);
						result += num6;
						// Clamp in the direction of travel so an overshoot never passes the
						// target.
						if (num6 >= 0.0)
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
							bool flag = false;
							bool flag2 = false;
							string text = "{0:0.00}";
							int num = this.GetPrecision(gauge);
							switch (num)
							{
							case 0:
								text = "{0:0}";
								break;
							case 1:
								text = "{0:0.0}";
								break;
							case 2:
								text = "{0:0.00}";
								break;
							case 3:
								text = "{0:0.000}";
								break;
							case 4:
								text = "{0:0.0000}";
								break;
							case 5:
								text = "{0:0.00000}";
								break;
							case 6:
								text = value.ToString("0.000000");
								break;
							}
							float? scaleMin = this.GetScaleMin(gauge);
							double num2 = 0.0;
							if (scaleMin != null)
							{
								num2 = (double)scaleMin.Value;
							}
							// Any value below the scale minimum, or below 0 when no minimum is
							// set, shows UND.
							if (value < num2 && value != double.MaxValue)
							{
								flag = true;
							}
							string text2 = "";
							// MinValue, MaxValue and NaN mark an invalid reading and display as
							// NaN.
							if (value == double.MinValue || value == double.MaxValue || double.IsNaN(value))
							{
								text2 = "NaN";
							}
							else
							{
								if (flag)
								{
									text2 = "UND";
								}
								else
								{
									if (num != 6)
									{
										text2 = string.Format(text, value);
									}
									else
									{
										text2 = text;
									}
								}
							}
							if (!flag)
							{
								// Allowed width is digits plus decimals; the decimal point is not
								// counted when precision is above zero, e.g. 3 digits and 2
								// decimals allow "123.45" but show "1234.56" as OVR.
								int num3 = this.GetDigits(gauge) + this.GetPrecision(gauge);
								int length;
								if (num > 0)
								{
									length = text2.Length - 1;
								}
								else
								{
									length = text2.Length;
								}
								if (length > num3 && value != double.MaxValue)
								{
									flag2 = true;
									text2 = "OVR";
								}
							}
							double num4 = this.GetRange1(gauge).Value;
							double num5 = this.GetRange2(gauge).Value;
							double num6 = this.GetRange3(gauge).Value;
							// Under-range and over-range readings are greyed; otherwise the colour
							// comes from the band between consecutive range limits.
							if (value < num2 | flag2)
							{
								(gauge as DigitalGauge).AppearanceOn.ContentBrush = GetOrCreateBrush(Color.DarkGray);
							}
							else
							{
								if (value >= num2 && value < num4)
								{
									Color cachedColor = Color.FromArgb(this.GetColor1(gauge));
									(gauge as DigitalGauge).AppearanceOn.ContentBrush = GetOrCreateBrush(cachedColor);
								}
								else
								{
									if (value >= num4 && value < num5)
									{
										Color cachedColor2 = Color.FromArgb(this.GetColor2(gauge));
										(gauge as DigitalGauge).AppearanceOn.ContentBrush = GetOrCreateBrush(cachedColor2);
									}
									else
									{
										if (value >= num5 && value < num6)
										{
											Color cachedColor3 = Color.FromArgb(this.GetColor3(gauge));
											(gauge as DigitalGauge).AppearanceOn.ContentBrush = GetOrCreateBrush(cachedColor3);
										}
										else
										{
											if (value >= num6)
											{
												Color cachedColor4 = Color.FromArgb(this.GetColor4(gauge));
												(gauge as DigitalGauge).AppearanceOn.ContentBrush = GetOrCreateBrush(cachedColor4);
											}
										}
									}
								}
							}
							(gauge as DigitalGauge).Text = text2;
						}
						else
						{
							if (gauge is LinearGauge)
							{
								double value2 = this.GetRange1(gauge).Value;
								double value3 = this.GetRange2(gauge).Value;
								double value4 = this.GetRange3(gauge).Value;
								double value5 = this.GetScaleMin(gauge).Value;
								double value6 = this.GetScaleMax(gauge).Value;
								// Clamp to the scale so the bar stays within its drawn limits.
								if (value < value5)
								{
									value = value5;
								}
								if (value > value6)
								{
									value = value6;
								}
								// The bar is split into four segments; segments below the value's
								// band are held at their band anchors and the band holding the
								// value tracks it.
								if (value <= value2)
								{
									(gauge as LinearGauge).Scales[0].Value = (float)value;
									(gauge as LinearGauge).Scales[1].Value = (gauge as LinearGauge).RangeBars[1].AnchorValue;
									(gauge as LinearGauge).Scales[2].Value = (gauge as LinearGauge).RangeBars[2].AnchorValue;
									(gauge as LinearGauge).Scales[3].Value = (gauge as LinearGauge).RangeBars[3].AnchorValue;
								}
								else
								{
									if (value > value2 && value <= value3)
									{
										(gauge as LinearGauge).Scales[0].Value = (gauge as LinearGauge).RangeBars[1].AnchorValue;
										(gauge as LinearGauge).Scales[1].Value = (float)value;
										(gauge as LinearGauge).Scales[2].Value = (gauge as LinearGauge).RangeBars[2].AnchorValue;
										(gauge as LinearGauge).Scales[3].Value = (gauge as LinearGauge).RangeBars[3].AnchorValue;
									}
									else
									{
										if (value > value3 && value <= value4)
										{
											(gauge as LinearGauge).Scales[0].Value = (gauge as LinearGauge).RangeBars[1].AnchorValue;
											(gauge as LinearGauge).Scales[1].Value = (gauge as LinearGauge).RangeBars[2].AnchorValue;
											(gauge as LinearGauge).Scales[2].Value = (float)value;
											(gauge as LinearGauge).Scales[3].Value = (gauge as LinearGauge).RangeBars[3].AnchorValue;
										}
										else
										{
											if (value > value4)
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
									double value7 = this.GetScaleMin(gauge).Value;
									double value8 = this.GetRange1(gauge).Value;
									double value9 = this.GetRange2(gauge).Value;
									double value10 = this.GetRange3(gauge).Value;
									// State indices do not follow band order: band 1 maps to 0,
									// band 2 to 3, band 3 to 2, above band 3 to 1.
									if (value < value7 || value <= value8)
									{
										(gauge as StateIndicatorGauge).Indicators[0].StateIndex = 0;
									}
									else
									{
										if (value > value8 && value <= value9)
										{
											(gauge as StateIndicatorGauge).Indicators[0].StateIndex = 3;
										}
										else
										{
											if (value > value9 && value <= value10)
											{
												(gauge as StateIndicatorGauge).Indicators[0].StateIndex = 2;
											}
											else
											{
												if (value > value10)
												{
													(gauge as StateIndicatorGauge).Indicators[0].StateIndex = 1;
												}
												else
												{
													// Reached only when comparisons fail, e.g. a NaN
													// value or range limits.
													Logger.Log(string.Format("Invalid state indicator gauge state! min:{0} range1:{1} range2:{2} range3:{3} value:{4}", new object[]
													{
														value7,
														value8,
														value9,
														value10,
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
							// EndUpdate runs even after a failure so the gauge is not left inside
							// BeginUpdate.
							gauge.EndUpdate();
						}
					}
				}
			}
		}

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
