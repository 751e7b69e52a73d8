/*
 * Holds a step test's start value, step size and hold time in fixed internal units, and converts
 * them to and from the globally selected units on access. Start and step are stored in rpm when
 * Source is EngineSpeed and in fps for any other source. Hold time is stored in ms. The plain
 * properties convert through UnitsManager, while the _Unconverted accessors and InitUnconverted
 * read or write the stored numbers directly.
 */
using System;

using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Devices.DynoRT.CPU.Commands;

namespace DORLATIX.LoadControl
{
	/// <summary>
	/// Class that defines a step test.
	/// </summary>
	[Serializable()]
	public class LoadStepTest
	{
		[NonSerialized]
		private readonly UnitID EngineSpeedUnitID = new UnitID((byte)UnitType.EngineSpeed, (byte)Unit.EngineSpeed.rpm);

		[NonSerialized]
		private readonly UnitID SpeedUnitID = new UnitID((byte)UnitType.Speed, (byte)Unit.Speed.fps);

		[NonSerialized]
		private readonly UnitID TimeUnitID = new UnitID((byte)UnitType.Time, (byte)Unit.Time.ms);

		/// <summary>
		/// Hold time is kept in milliseconds. GetHoldTimeMilliseconds truncates it toward zero when
		/// casting to int.
		/// </summary>
		private double holdTime;
		public LoadControlSource Source;

		private double startValue;

		private double stepValue;

		/// <summary>
		/// The stored unit is chosen from Source at the moment of each call. Set Source before
		/// writing StartValue or StepValue. Changing Source later reinterprets the stored number as
		/// the other unit without rescaling it.
		/// </summary>
		public double StartValue
		{
			get
			{
				var fromUnit = Source == LoadControlSource.EngineSpeed ? EngineSpeedUnitID : SpeedUnitID;
				var toUnit = UnitsManager.GetSelectedUnit((UnitType)fromUnit.GenericType).Id;
				return UnitsManager.Convert(fromUnit, toUnit, startValue);
			}
			set
			{
				var fromUnit = Source == LoadControlSource.EngineSpeed ? EngineSpeedUnitID : SpeedUnitID;
				var toUnit = UnitsManager.GetSelectedUnit((UnitType)fromUnit.GenericType).Id;
				startValue = UnitsManager.Convert(toUnit, fromUnit, value);
			}
		}

		/// <summary>
		/// Gets or sets the start value without any unit conversion.
		/// </summary>
		public double StartValue_Unconverted
		{
			get => startValue;
			set => startValue = value;
		}

		public double StepValue
		{
			get
			{
				var fromUnit = Source == LoadControlSource.EngineSpeed ? EngineSpeedUnitID : SpeedUnitID;
				var toUnit = UnitsManager.GetSelectedUnit((UnitType)fromUnit.GenericType).Id;
				return UnitsManager.Convert(fromUnit, toUnit, stepValue);
			}
			set
			{
				var fromUnit = Source == LoadControlSource.EngineSpeed ? EngineSpeedUnitID : SpeedUnitID;
				var toUnit = UnitsManager.GetSelectedUnit((UnitType)fromUnit.GenericType).Id;

				stepValue = UnitsManager.Convert(toUnit, fromUnit, value);
			}
		}

		/// <summary>
		/// Gets or sets the stepping value that is being used by this class.
		/// This value is returned unconverted.
		/// </summary>
		public double StepValue_Unconverted
		{
			get => stepValue;
			set => stepValue = value;
		}

		public double HoldTime
		{
			get
			{
				var toUnit = UnitsManager.GetSelectedUnit((UnitType)TimeUnitID.GenericType).Id;
				return UnitsManager.Convert(TimeUnitID, toUnit, holdTime);
			}
			set
			{
				var toUnit = UnitsManager.GetSelectedUnit((UnitType)TimeUnitID.GenericType).Id;
				holdTime = UnitsManager.Convert(toUnit, TimeUnitID, value);
			}
		}

		/// <summary>
		/// Gets the hold time in milliseconds.
		/// </summary>
		/// <returns>The hold time in milliseconds.</returns>
		public int GetHoldTimeMilliseconds()
		{
			return (int)holdTime;
		}

		/// <summary>
		/// Writes all four fields exactly as given, with no conversion. Start and step must already
		/// be in rpm or fps to match source, and hTime in whole milliseconds.
		/// </summary>
		public void InitUnconverted(LoadControlSource source, double startVal, double stepVal, int hTime)
		{
			Source = source;
			startValue = startVal;
			stepValue = stepVal;
			holdTime = hTime;
		}
	}
}
