/*
 * Holds a working copy of a speedgear calibration, the mode plus lower and upper bound arrays for
 * ratio and voltage, read from and written back to a FlashDocument's tables. CollectValues fills
 * the arrays from the document, callers edit them, and ApplyValues writes them back, so
 * CollectValues has to run first. Mode decides which bounds and limits Min, Max, LowerBounds and
 * UpperBounds expose. ActivateChannels and DeactivateChannels hold a channel lease around
 * GetLatestSample, which turns live channel samples into a gear value for the current mode.
 */
using DORLATIX.Channels;
using DORLATIX.Devices.PC5.C3.PC5Network;
using DORLATIX.Reflash;
using DORLATIX.Reflash.data;
using DORLATIX.Reflash.definition;
using DORLATIX.Reflash.definition.configuration;

namespace DORLATIX.Devices.PC5.C3.PC5Network
{
	public class PC5GearCalibrationView
	{
		public PC5GearCalibrationView(FlashDocument doc)
		{
			this.FlashDoc = doc;
		}

		/// <summary>
		/// Nothing is read when the definition has no mode table, which leaves Mode at its default
		/// and all four arrays null.
		/// </summary>
		public void CollectValues()
		{
			TableDefinition mode;
			if (this.FlashDoc.Definition.TableDefinitions.TryGetValue(CalibrationModeID, out mode))
			{
				// The mode is read raw and cast through int, so the table's raw value must match a
				// GearCalibrationMode member.
				Mode = (GearCalibrationMode)(int)mode.GetValue(0, 0, this.FlashDoc.Definition, this.FlashDoc.ConfigTableCollection, this.FlashDoc.Image, PrecisionType.Raw);

				// Ratio bounds.
				TableDefinition lowerRatioBounds = this.FlashDoc.Definition.TableDefinitions[RatioBoundsLowerDefID];
				TableDefinition upperRatioBounds = this.FlashDoc.Definition.TableDefinitions[RatioBoundsUpperDefID];

				// Each array gets one element per X-axis point of its table, filled from row 0 in
				// converted units.
				this.RatioLowerBounds = new double[lowerRatioBounds.X_Axis.Length];
				this.RatioUpperBounds = new double[upperRatioBounds.X_Axis.Length];

				for (int i = 0; i < lowerRatioBounds.X_Axis.Length; i++)
				{
					this.RatioLowerBounds[i] = lowerRatioBounds.GetValue(i, 0, this.FlashDoc.Definition, this.FlashDoc.ConfigTableCollection, this.FlashDoc.Image, PrecisionType.Converted);
				}

				for (int i = 0; i < upperRatioBounds.X_Axis.Length; i++)
				{
					this.RatioUpperBounds[i] = upperRatioBounds.GetValue(i, 0, this.FlashDoc.Definition, this.FlashDoc.ConfigTableCollection, this.FlashDoc.Image, PrecisionType.Converted);
				}

				// Voltage bounds.
				TableDefinition lowerVoltageBounds = this.FlashDoc.Definition.TableDefinitions[VoltageBoundsLowerDefID];
				TableDefinition upperVoltageBounds = this.FlashDoc.Definition.TableDefinitions[VoltageBoundsUpperDefID];

				this.VoltageLowerBounds = new double[lowerVoltageBounds.X_Axis.Length];
				this.VoltageUpperBounds = new double[upperVoltageBounds.X_Axis.Length];

				for (int i = 0; i < lowerVoltageBounds.X_Axis.Length; i++)
				{
					this.VoltageLowerBounds[i] = lowerVoltageBounds.GetValue(i, 0, this.FlashDoc.Definition, this.FlashDoc.ConfigTableCollection, this.FlashDoc.Image, PrecisionType.Converted);
				}

				for (int i = 0; i < upperVoltageBounds.X_Axis.Length; i++)
				{
					this.VoltageUpperBounds[i] = upperVoltageBounds.GetValue(i, 0, this.FlashDoc.Definition, this.FlashDoc.ConfigTableCollection, this.FlashDoc.Image, PrecisionType.Converted);
				}
			}
		}

		/// <summary>
		/// Writes back in the same layout CollectValues read; each array must be at least as long
		/// as its table's X axis, or indexing throws.
		/// </summary>
		public void ApplyValues()
		{
			TableDefinition mode;
			if (this.FlashDoc.Definition.TableDefinitions.TryGetValue(CalibrationModeID, out mode))
			{
				// Mode is written raw, mirroring how CollectValues read it.
				mode.SetValue(0, 0, (double)Mode, this.FlashDoc.Definition, this.FlashDoc.ConfigTableCollection, this.FlashDoc.Image, PrecisionType.Raw, null);

				// Ratio bounds.
				TableDefinition lowerRatioBoundsTable = this.FlashDoc.Definition.TableDefinitions[RatioBoundsLowerDefID];
				TableDefinition upperRatioBoundsTable = this.FlashDoc.Definition.TableDefinitions[RatioBoundsUpperDefID];

				// Prepare is called for both tables of a pair before any value is set, and
				// TakeSnapshot only after all of that pair's values are written, so the writes sit
				// between those two calls.
				this.FlashDoc.Prepare(RatioBoundsLowerDefID);
				this.FlashDoc.Prepare(RatioBoundsUpperDefID);

				for (int i = 0; i < lowerRatioBoundsTable.X_Axis.Length; i++)
				{
					lowerRatioBoundsTable.SetValue(i, 0, this.RatioLowerBounds[i], this.FlashDoc.Definition, this.FlashDoc.ConfigTableCollection, this.FlashDoc.Image, PrecisionType.Converted, null);
				}

				for (int i = 0; i < upperRatioBoundsTable.X_Axis.Length; i++)
				{
					upperRatioBoundsTable.SetValue(i, 0, this.RatioUpperBounds[i], this.FlashDoc.Definition, this.FlashDoc.ConfigTableCollection, this.FlashDoc.Image, PrecisionType.Converted, null);
				}

				this.FlashDoc.GetUndoChain(RatioBoundsLowerDefID).TakeSnapshot();
				this.FlashDoc.GetUndoChain(RatioBoundsUpperDefID).TakeSnapshot();

				// Voltage bounds.
				TableDefinition lowerVoltageBoundsTable = this.FlashDoc.Definition.TableDefinitions[VoltageBoundsLowerDefID];
				TableDefinition upperVoltageBoundsTable = this.FlashDoc.Definition.TableDefinitions[VoltageBoundsUpperDefID];

				this.FlashDoc.Prepare(VoltageBoundsLowerDefID);
				this.FlashDoc.Prepare(VoltageBoundsUpperDefID);

				for (int i = 0; i < lowerVoltageBoundsTable.X_Axis.Length; i++)
				{
					lowerVoltageBoundsTable.SetValue(i, 0, this.VoltageLowerBounds[i], this.FlashDoc.Definition, this.FlashDoc.ConfigTableCollection, this.FlashDoc.Image, PrecisionType.Converted, null);
				}

				for (int i = 0; i < upperVoltageBoundsTable.X_Axis.Length; i++)
				{
					upperVoltageBoundsTable.SetValue(i, 0, this.VoltageUpperBounds[i], this.FlashDoc.Definition, this.FlashDoc.ConfigTableCollection, this.FlashDoc.Image, PrecisionType.Converted, null);
				}

				this.FlashDoc.GetUndoChain(VoltageBoundsLowerDefID).TakeSnapshot();
				this.FlashDoc.GetUndoChain(VoltageBoundsUpperDefID).TakeSnapshot();
			}
		}

		/// <summary>
		/// Gets the minimum allowable ratio.
		/// </summary>
		public double MinRatio
		{
			// The limits come from the table datatypes rather than from the collected arrays, so
			// they can be read even before CollectValues.
			get { return this.FlashDoc.Definition.TableDefinitions[RatioBoundsLowerDefID].Datatype.MinValueConverted; }
		}

		/// <summary>
		/// Gets the maximum allowable ratio.
		/// </summary>
		public double MaxRatio
		{
			get { return this.FlashDoc.Definition.TableDefinitions[RatioBoundsUpperDefID].Datatype.MaxValueConverted; }
		}

		/// <summary>
		/// Gets the minimum allowable voltage.
		/// </summary>
		public double MinVoltage
		{
			get { return this.FlashDoc.Definition.TableDefinitions[VoltageBoundsLowerDefID].Datatype.MinValueConverted; }
		}

		/// <summary>
		/// Gets the maximum allowable voltage.
		/// </summary>
		public double MaxVoltage
		{
			get { return this.FlashDoc.Definition.TableDefinitions[VoltageBoundsUpperDefID].Datatype.MaxValueConverted; }
		}

		/// <summary>
		/// Gets the overall minimum allowable ratio/voltage.
		/// </summary>
		public double Min
		{
			get
			{
				// Disabled, or any mode other than Ratio and Voltage, yields 0.0; Max uses the
				// same fallback.
				double min = 0.0;
				if (this.Mode == GearCalibrationMode.Ratio)
				{
					min = this.MinRatio;
				}
				else if (this.Mode == GearCalibrationMode.Voltage)
				{
					min = this.MinVoltage;
				}
				return min;
			}
		}

		/// <summary>
		/// Gets the overall maximum allowable ratio/voltage.
		/// </summary>
		public double Max
		{
			get
			{
				double max = 0.0;
				if (this.Mode == GearCalibrationMode.Ratio)
				{
					max = this.MaxRatio;
				}
				else if (this.Mode == GearCalibrationMode.Voltage)
				{
					max = this.MaxVoltage;
				}
				return max;
			}
		}

		/// <summary>
		/// Gets the overall lower ratio/voltage bounds.
		/// </summary>
		public double[] LowerBounds
		{
			get
			{
				// Null when the mode is neither Ratio nor Voltage; UpperBounds behaves the same
				// way.
				double[] bounds = null;
				if (this.Mode == GearCalibrationMode.Ratio)
				{
					bounds = this.RatioLowerBounds;
				}
				else if (this.Mode == GearCalibrationMode.Voltage)
				{
					bounds = this.VoltageLowerBounds;
				}
				return bounds;
			}
		}

		/// <summary>
		/// Gets the overall upper ratio/voltage bounds.
		/// </summary>
		public double[] UpperBounds
		{
			get
			{
				double[] bounds = null;
				if (this.Mode == GearCalibrationMode.Ratio)
				{
					bounds = this.RatioUpperBounds;
				}
				else if (this.Mode == GearCalibrationMode.Voltage)
				{
					bounds = this.VoltageUpperBounds;
				}
				return bounds;
			}
		}

		/// <summary>
		/// Gets or sets the lower speedgear ratio bounds.
		/// </summary>
		public double[] RatioLowerBounds { get; set; }

		/// <summary>
		/// Gets or sets the upper speedgear ratio bounds.
		/// </summary>
		public double[] RatioUpperBounds { get; set; }

		/// <summary>
		/// Gets or sets the lower speedgear voltage bounds.
		/// </summary>
		public double[] VoltageLowerBounds { get; set; }

		/// <summary>
		/// Gets or sets the upper speedgear voltage bounds.
		/// </summary>
		public double[] VoltageUpperBounds { get; set; }

		/// <summary>
		/// Speedgear calibration current flash.
		/// </summary>
		public FlashDocument FlashDoc { get; private set; }

		/// <summary>
		/// Gets the channel ID for the output voltage.
		/// </summary>
		public ChannelID VoltageChannel { get; private set; }

		/// <summary>
		/// Gets the channel ID for the vehicle speed.
		/// </summary>
		public ChannelID SpeedChannel { get; private set; }

		/// <summary>
		/// Gets the channel ID for current engine RPM.
		/// </summary>
		public ChannelID RpmChannel { get; private set; }

		/// <summary>
		/// Gets or sets the calibration mode.
		/// </summary>
		public GearCalibrationMode Mode { get; set; }

		/// <summary>
		/// Activates all hardware required to read current gearcal samples
		/// </summary>
		public void ActivateChannels()
		{
			// leaseId holds only the most recent lease, so each ActivateChannels call should be
			// paired with one DeactivateChannels call; null channels are skipped.
			this.leaseId = ChannelManager.CreateLease(false);

			if (VoltageChannel != null)
				ChannelManager.Activate(this.leaseId, VoltageChannel);

			if (SpeedChannel != null)
				ChannelManager.Activate(this.leaseId, SpeedChannel);

			if (RpmChannel != null)
				ChannelManager.Activate(this.leaseId, RpmChannel);
		}

		/// <summary>
		/// Releases all hardware required to read current gearcal samples
		/// </summary>
		public void DeactivateChannels()
		{
			// Releases the lease stored by ActivateChannels.
			ChannelManager.ReleaseLease(this.leaseId);
		}

		/// <summary>
		/// Gets the most recent speedgear sample.
		/// </summary>
		public Sample GetLatestSample()
		{
			// A null result means no gear value: the mode is Disabled, a channel is unavailable, a
			// sample is invalid, or speed is zero.
			Sample latestGearSample = null;
			switch (Mode)
			{
				case GearCalibrationMode.Disabled:
					latestGearSample = null;
					break;

				case GearCalibrationMode.Ratio:
					// Ratio mode needs both the speed and the rpm channel to be available before
					// either sample is fetched.
					if (SpeedChannel.IsAvailable() && RpmChannel.IsAvailable())
					{
						Sample latestVehSpeedSample = ChannelManager.GetChannelLatestSample(SpeedChannel);
						Sample latestRpmSample = ChannelManager.GetChannelLatestSample(RpmChannel);

						if (latestVehSpeedSample.IsValid() && latestRpmSample.IsValid())
						{
							// Resample for identical timestamp
							if (latestVehSpeedSample.Time < latestRpmSample.Time)
								latestRpmSample = new Sample(ChannelManager.GetChannelValueAtTime(RpmChannel, latestVehSpeedSample.Time), latestVehSpeedSample.Time);
							else if (latestRpmSample.Time < latestVehSpeedSample.Time)
								latestVehSpeedSample = new Sample(ChannelManager.GetChannelValueAtTime(SpeedChannel, latestRpmSample.Time), latestRpmSample.Time);

							// The ratio is rpm divided by speed, for example 3000 / 60 = 50,
							// stamped with the shared time; zero speed leaves the result null
							// instead of dividing.
							if (latestVehSpeedSample.Value != 0)
								latestGearSample = new Sample(latestRpmSample.Value / latestVehSpeedSample.Value, latestVehSpeedSample.Time);
						}
					}
					break;

				case GearCalibrationMode.Voltage:
					if (VoltageChannel.IsAvailable())
					{
						// Voltage mode returns the channel's latest sample as it is, without the
						// validity check used for ratios.
						latestGearSample = ChannelManager.GetChannelLatestSample(VoltageChannel);
					}
					break;
			}

			return latestGearSample;
		}


		/// <summary>
		/// Keys into the document's table definitions; the mode key is the same string the adapter
		/// reports as PrimaryCalibrationID.
		/// </summary>
		private readonly string CalibrationModeID = "tbl_pc5_speedgear_mode";
		private readonly string RatioBoundsLowerDefID = "tbl_pc5_speedgear_ratioslower";
		private readonly string RatioBoundsUpperDefID = "tbl_pc5_speedgear_ratiosupper";
		private readonly string VoltageBoundsLowerDefID = "tbl_pc5_speedgear_voltageslower";
		private readonly string VoltageBoundsUpperDefID = "tbl_pc5_speedgear_voltagesupper";
		System.Guid leaseId;
	}
}
