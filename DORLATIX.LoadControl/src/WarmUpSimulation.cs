/*
 * Switches a power load between two duty cycles to keep the action channel's reading between a
 * lower and an upper setpoint. A sample above the maximum selects the decel duty cycle, and one
 * below the minimum selects the accel duty cycle. Readings in between keep the last choice, which
 * gives hysteresis. Each ApplyCurrentLoad call resends the current duty cycle as a Power setpoint.
 */
using System.Threading;

using DORLATIX.Channels;
using DORLATIX.Devices.DynoRT.CPU.Commands;
using DORLATIX.Utils;

namespace DORLATIX.LoadControl
{
	public class WarmUpSimulation : LoadSimulation
	{
		private readonly Channel _actionChannel;
		private readonly DimensionedQuantity _minSetpoint;
		private readonly DimensionedQuantity _maxSetpoint;
		private readonly float _accelDutyCycle;
		private readonly float _decelDucyCycle;
		private float _currentDutyCycle;
		private WarmUpState _state;
		private readonly AtomicBool _isDisposed = new AtomicBool(false);

		public WarmUpSimulation(ChannelID actionChannelId, DimensionedQuantity minSetpoint, DimensionedQuantity maxSetpoint, float accelDutyCycle, float decelDucyCycle) : base(LoadTestMode.WarmUp)
		{
			this._minSetpoint = minSetpoint;
			this._maxSetpoint = maxSetpoint;
			this._accelDutyCycle = accelDutyCycle;
			this._decelDucyCycle = decelDucyCycle;
			if (actionChannelId != null && actionChannelId.IsAvailable())
			{
				_actionChannel = ChannelManager.GetAvailableChannel(actionChannelId);
				if (_actionChannel != null)
				{
					_actionChannel.OnChannelChanged += _actionChannel_OnChannelChanged;
				}
			}
		}

		private void _actionChannel_OnChannelChanged(ChannelID chanID, Sample sample)
		{
			Thread.MemoryBarrier();
			if (sample != null)
			{
				var value = sample.Value;
				// The bounds are read in the selected unit to match sample.Value. With min 50 and
				// max 80, a reading of 85 selects decel, 70 changes nothing, and 45 selects accel.
				if (value > _maxSetpoint.AsSelectedUnit)
				{
					_state = WarmUpState.decelerating;
					_currentDutyCycle = _decelDucyCycle;
				}
				else if (value < _minSetpoint.AsSelectedUnit)
				{
					_state = WarmUpState.accelerating;
					_currentDutyCycle = _accelDutyCycle;
				}
			}
			Thread.MemoryBarrier();
		}

		/// <summary>
		/// Clean up.
		/// </summary>
		public override void Dispose()
		{
			if (this._isDisposed.TryToggleTrue())
			{
				if (_actionChannel != null)
				{
					_actionChannel.OnChannelChanged -= _actionChannel_OnChannelChanged;
				}
			}
		}

		public override void InitializeSimulationLoad()
		{
			// Every start of the test begins accelerating, whatever state the previous run ended
			// in.
			_state = WarmUpState.accelerating;
			LoadControlSource loadSource = LoadControlSource.Power;
			Thread.MemoryBarrier();
			_currentDutyCycle = _accelDutyCycle;
			if (IsValidSetPoint(_currentDutyCycle, loadSource))
			{
				LoadManager.SetLoadControl(loadSource, _currentDutyCycle, _currentDutyCycle);
			}
		}

		public override void ApplyCurrentLoad()
		{
			LoadControlSource loadSource = LoadControlSource.Power;
			if (IsValidSetPoint(_currentDutyCycle, loadSource))
			{
				LoadManager.SetLoadControl(loadSource, _currentDutyCycle, _currentDutyCycle);
			}
		}
	}
}
