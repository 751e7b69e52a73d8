using System;
using System.Threading;
using DORLATIX.Devices.DynoRT.CPU.Commands;

namespace DORLATIX.LoadControl
{
	/// <summary>
	/// Base class for load simulations.
	/// </summary>
	public abstract class LoadSimulation : IDisposable
	{
		/// <summary>
		/// Backing field for LoadTestOn; every read and write of it is fenced with memory barriers
		/// because channel callbacks on other threads read the flag.
		/// </summary>
		private bool _LoadTestOn;

		/// <summary>
		/// Clean up.
		/// </summary>
		public abstract void Dispose();

		public event SimulationStartingHandler SimulationStarting;

		public LoadTestMode LoadControlMode { get; } = LoadTestMode.RoadLoadSimulation;

		/// <summary>
		/// defines how the load is being controlled
		/// </summary>
		/// <param name="mode">Mode that defines how the load is being controlled during a test</param>
		protected LoadSimulation(LoadTestMode mode)
		{
			LoadControlMode = mode;
		}

		/// <summary>
		/// Indicate that the simulation should initiate testing.  For example,
		/// run a stepped test, or initiate road load simulation.
		/// </summary>
		public bool LoadTestOn
		{
			get
			{
				Thread.MemoryBarrier();
				return _LoadTestOn;
			}
			set
			{
				// Start notification is deferred until after InitializeSimulationLoad so handlers
				// see the initial load already applied.
				var mustNotify = false;
				Thread.MemoryBarrier();
				if (_LoadTestOn != value)
				{
					_LoadTestOn = value;
					Thread.MemoryBarrier();
					// Only an off-to-on transition raises SimulationStarting; turning the test off
					// still reinitialises the load but sends no notification.
					if (value)
						mustNotify = true;

					this.InitializeSimulationLoad();
				}
				if (mustNotify && SimulationStarting != null)
					SimulationStarting();
			}
		}

		public abstract void InitializeSimulationLoad();

		public abstract void ApplyCurrentLoad();

		public bool IsValidSetPoint(double setpoint, LoadControlSource loadType)
		{
			var isValid = true;
			// Only sources whose numeric value is 0 to 6 are checked; any other source is accepted
			// as valid without looking at the value.
			if ((int)loadType >= 0 && (int)loadType <= 6)
			{
				//validate setpoint.
				if (double.IsNaN(setpoint) || double.IsInfinity(setpoint))
					isValid = false;
			}
			return isValid;
		}

		public delegate void SimulationStartingHandler();
	}
}
