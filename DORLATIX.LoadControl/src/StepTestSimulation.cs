/*
 * Runs a stepped test driven by samples from the step channel. Each sample is compared with the
 * current target, setPoint1. Once the reading has stayed within 5% of that target for the test's
 * hold time, the target rises by one step. The base class's LoadTestOn setter calls
 * InitializeSimulationLoad, and each ApplyCurrentLoad call pushes the latest target to
 * LoadManager. While the test is off, samples only reset the target to the start value.
 */
using System;
using System.Threading;

using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.Utils;

namespace DORLATIX.LoadControl
{
	/// <summary>
	/// Class that defines the stepped load simulation.
	/// </summary>
	public class StepTestSimulation : LoadSimulation
	{
		private const float MAX_ERROR = 0.05f; //must be within 5% of target speed.
		private readonly Channel _stepChannel;
		private readonly AtomicBool _isDisposed = new AtomicBool(false);
		private bool onTarget;
		private float setPoint1;
		/// <summary>
		/// Holds a boxed DateTime. It is assigned whenever onTarget turns true, so the hold check
		/// only ever unboxes a value that has been set.
		/// </summary>
		private object stabilizationStart;
		private readonly LoadStepTest stepTest;

		/// <summary>
		/// Constructor for the StepTestSimulation class.
		/// </summary>
		/// <param name="stepSourceID">The ID of the channel that defines the mode of the simulation.</param>
		/// <param name="test">The step test to run.</param>
		public StepTestSimulation(ChannelID stepSourceID, LoadStepTest test)
			: base(LoadTestMode.Step)
		{
			stepTest = test;
			setPoint1 = (float)test.StartValue_Unconverted;
			if (stepSourceID != null && stepSourceID.IsAvailable())
			{
				_stepChannel = ChannelManager.GetAvailableChannel(stepSourceID);
				if (_stepChannel != null)
				{
					_stepChannel.OnChannelChanged += new ChannelChangedEvent(_stepChannel_OnChannelChanged);
				}
			}
		}

		private void _stepChannel_OnChannelChanged(ChannelID chanID, Sample sample)
		{
			Thread.MemoryBarrier();
			if (!LoadTestOn)
			{
				//init
				setPoint1 = (float)stepTest.StartValue_Unconverted;
				onTarget = false;
			}
			else if (sample != null)
			{
				var curSpeed = sample.UnconvertedValue;
				var holdTime = stepTest.GetHoldTimeMilliseconds();
				if (onTarget)
				{
					// For a target of 1000, a reading of 960 gives 0.04 and stays on target, while
					// 940 gives 0.06 and drops out. Dropping out clears onTarget, so the hold
					// timer restarts on the next in-band sample.
					onTarget = Math.Abs(1 - (curSpeed / setPoint1)) < MAX_ERROR;
					if (onTarget)
					{
						if ((DateTime.UtcNow - (DateTime)stabilizationStart).TotalMilliseconds > holdTime)
						{
							// Clearing onTarget makes the hold time be measured afresh at the new
							// target.
							setPoint1 = (float)(setPoint1 + stepTest.StepValue_Unconverted);
							onTarget = false;
						}
					}
				}
				else
				{
					onTarget = Math.Abs(1 - (curSpeed / setPoint1)) < MAX_ERROR;
					if (onTarget)
						stabilizationStart = DateTime.UtcNow;
				}
			}
			Thread.MemoryBarrier();
		}

		public override void InitializeSimulationLoad()
		{
			var mode = stepTest.Source;
			Thread.MemoryBarrier();
			// Initialisation sends the converted StartValue through SetLoadControl.
			// ApplyCurrentLoad sends the unconverted setPoint1 through SetLoadControlRaw.
			var setpoint = (float)stepTest.StartValue;
			if (IsValidSetPoint(setpoint, mode))
			{
				LoadManager.SetLoadControl(mode, setpoint, setpoint);
			}
		}

		public override void ApplyCurrentLoad()
		{
			var mode = stepTest.Source;
			Thread.MemoryBarrier();
			var setpoint = setPoint1;
			if (IsValidSetPoint(setpoint, mode))
			{
				LoadManager.SetLoadControlRaw(mode, setpoint, setpoint);
			}
		}

		/// <summary>
		/// Clean up.
		/// </summary>
		public override void Dispose()
		{
			if (this._isDisposed.TryToggleTrue())
			{
				if (_stepChannel != null)
				{
					_stepChannel.OnChannelChanged -= new ChannelChangedEvent(_stepChannel_OnChannelChanged);
				}
			}
		}

		public override string ToString()
		{
			return string.Format("Step Test: Step Channel = {0}; Hold Time = {1}ms; Step Size = {2}",
				stepTest.Source.ToString(), stepTest.GetHoldTimeMilliseconds(), stepTest.StepValue);
		}
	}
}
