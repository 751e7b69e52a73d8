using System;

using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.Diagnostics;
using DORLATIX.Utils;

namespace DORLATIX.LoadControl
{
	/// <summary>
	/// Object class that creates road load simulation.
	/// Uses a speed channel and a force channel as input and provides
	/// a longitudinal acceleration set point as output.
	/// </summary>
	public class RoadLoadSimulation : LoadSimulation
	{
		/// <summary>
		/// Air density in kg/m³, matching the SI mass and area converted in the constructor.
		/// </summary>
		private readonly double airDensity = 1.225;

		private readonly double cd;
		private readonly Channel _forceChannel;
		private readonly ChannelID _forceChannelID;
		private readonly double frontalArea;
		private readonly double grav = 9.86;
		private readonly double tireCoef = 0.015;
		private readonly double vehicleMass;
		private readonly Channel _speedChannel;
		private readonly ChannelID _speedChannelID;
		private double drumDiameter = 2;
		private double latestForce;
		private double latestSpeed;
		private double previousSpeed = double.NaN;
		private readonly object Sync = new object();
		private readonly AtomicBool isDisposed = new AtomicBool(false);

		/// <summary>
		/// Constructor for the RoadLoadSimulation class.
		/// </summary>
		/// <param name="speedChannelID">The ID of the speed sensor channel to monitor.</param>
		/// <param name="forceChannelID">The ID of the load cell channel to monitor.</param>
		/// <param name="vehicleMass">Mass of the vehicle in lb.</param>
		/// <param name="frontalArea">Frontal area of the vehicle in ft^2.</param>
		/// <param name="cd">Coefficient of drag of the vehicle.</param>
		public RoadLoadSimulation(ChannelID speedChannelID, ChannelID forceChannelID,
			float vehicleMass, float frontalArea, float cd)
			: base(LoadTestMode.RoadLoadSimulation)
		{
			_speedChannelID = speedChannelID;
			_forceChannelID = forceChannelID;
			// Mass and area are converted once here so the force calculation works entirely in SI
			// units.
			this.vehicleMass = vehicleMass * 0.453592; // convert lb. to kg.
			this.cd = cd;
			this.frontalArea = frontalArea * 0.092903; // convert ft^2 to m^2
			_speedChannel = registerChannelListener(_speedChannelID);
			_forceChannel = registerChannelListener(_forceChannelID);
		}

		/// <summary>
		/// Helper method that will register the needed listeners.
		/// </summary>
		/// <param name="id">The channel ID of the channel to register.</param>
		private Channel registerChannelListener(ChannelID id)
		{
			Channel retval = null;
			if (id.IsAvailable())
			{
				retval = ChannelManager.GetAvailableChannel(id);
				if (retval != null)
				{
					retval.OnChannelChanged += this.retval_OnChannelChanged;
					// Activation is tied to this instance's lease so Dispose can deactivate
					// exactly the channels it activated.
					ChannelManager.Activate(this.lease, id);
				}
			}
			return retval;
		}

		private void retval_OnChannelChanged(ChannelID chanID, Sample sample)
		{
			if (sample.IsValid())
			{
				lock(this.Sync)
				{
					if (this._speedChannelID == chanID)
					{
						// The previous reading is kept so ApplyCurrentLoad can average the last
						// two speeds.
						this.previousSpeed = this.latestSpeed;
						var speedID = new UnitID((byte)UnitType.Speed, (byte)Unit.Speed.mps);
						this.latestSpeed = UnitsManager.ConvertFromSelected(speedID, sample.Value, false);
					}

					else if (this._forceChannelID == chanID)
					{
						var unitFrom = new UnitID((byte)UnitType.Force, (byte)Unit.Force.lbf);
						var unitTo = new UnitID((byte)UnitType.Force, (byte)Unit.Force.N);
						// Force uses the sample's unconverted value, read as lbf and converted to
						// N.
						this.latestForce = UnitsManager.Convert(unitFrom, unitTo, sample.UnconvertedValue, false);
					}
				}
			}
		}

		private double CalcForceForCurrentSpeed(double speed)
		{
			var tireLoss = this.vehicleMass * this.grav * this.tireCoef;
			// Drag = 0.5·ρ·Cd·A·v² plus a fixed rolling loss m·g·Crr; with m = 1000 kg the rolling
			// part is 1000·9.86·0.015 = 147.9 N.
			var aeroDrag = 0.5 * this.airDensity * this.cd * this.frontalArea * speed * speed;
			return aeroDrag + tireLoss;
		}

		#region ILoadSimulation Members

		/// <summary>
		/// Clean up.
		/// </summary>
		public override void Dispose()
		{
			// TryToggleTrue makes the teardown run only once even if Dispose is called repeatedly
			// or concurrently.
			var converted = this.isDisposed.TryToggleTrue();
			if (converted)
			{
				try
				{
					if (this._speedChannel != null)
					{
						ChannelManager.Deactivate(this.lease, this._speedChannelID);
						this._speedChannel.OnChannelChanged -= this.retval_OnChannelChanged;
					}

					if (this._forceChannel != null)
					{
						ChannelManager.Deactivate(this.lease, this._forceChannelID);
						this._forceChannel.OnChannelChanged -= this.retval_OnChannelChanged;
					}
				}
				catch (Exception ex)
				{
					Logger.Error("Error disposing RoadLoadSimulation channels.", Logger.GetString(ex));
				}
			}
		}

		private readonly Guid lease = ChannelManager.CreateLease(false);

		public override void InitializeSimulationLoad()
		{
			// Fixed start set point applied whenever the test is switched on or off.
			LoadManager.SetLoadControlRaw(LoadControlSource.LongitudinalAcceleration, 20, 20);
		}

		public override void ApplyCurrentLoad()
		{
			LoadControlSource unusedSource;
			double unusedPrevSP;
			double unusedPrevSP2;

			LoadManager.GetLoadControl(out unusedSource, out unusedPrevSP, out unusedPrevSP2);

			double newSetPoint;
			lock (this.Sync)
			{
				var spd = this.latestSpeed;
				// previousSpeed is NaN only before the first speed sample, so the average is
				// skipped then.
				if (!double.IsNaN(this.previousSpeed))
				{
					spd += this.previousSpeed;
					spd /= 2.0;
				}


				//calculate estimated aero force to be subtracted from the current load cell measurement.
				var estimatedAeroForce = this.CalcForceForCurrentSpeed(spd) * 1.15;

				//divide out vehilce mass to get accel due to the non aero loads acting on the vehicle
				newSetPoint = (this.latestForce - estimatedAeroForce) / this.vehicleMass;

				//convert the result into ft/s^2 and set our load target
				var fromNMPS2 = new UnitID((byte)UnitType.Accel, (byte)Unit.Accel.NMpS2);
				var toFTPS2 = new UnitID((byte)UnitType.Accel, (byte)Unit.Accel.ftPs2);
				newSetPoint = UnitsManager.Convert(fromNMPS2, toFTPS2, newSetPoint, false);
			}

			// NaN or infinite results, such as from a zero mass, are not sent to the controller.
			if (this.IsValidSetPoint(newSetPoint, LoadControlSource.LongitudinalAcceleration))
			{
				LoadManager.SetLoadControlRaw(LoadControlSource.LongitudinalAcceleration, newSetPoint, newSetPoint);
			}
		}

		#endregion ILoadSimulation Members

		public override string ToString()
		{
			return $"Road Load Sim: CD = {this.cd}; Area = {this.frontalArea}; Mass = {this.vehicleMass}";
		}
	}
}
