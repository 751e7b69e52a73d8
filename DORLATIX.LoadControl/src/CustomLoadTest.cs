using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Devices.DynoRT.CPU.Commands;

namespace DORLATIX.LoadControl
{
	/// <summary>
	/// Class that represents a custom load test.
	/// 
	/// GetUnconvertedPoint - returns the specified point with no unit conversions made. The points are Load Fx and the value of the "X" channel
	/// SetUnconvertedPoint - sets the specified point without any unit conversions. The points are Load Fx and the value of the "X" channel
	/// 
	/// The getters for this class apply unit conversions when returning a point, while the setters apply unit conversions when storing a point. To access the points without any unit conversions
	/// use GetUnconvertedPoint and SetUnconvertedPoint.
	/// </summary>
	[Serializable]
	public class CustomLoadTest
	{
		/// <summary>
		/// Stored units: trigger values are kept in ms, rpm or ft/s depending on the X channel, and
		/// targets in rpm, ft/s, ft-lb or ft/s² depending on the Y channel.
		/// </summary>
		[NonSerialized]
		private readonly UnitID AccelUnitID = new UnitID((byte)UnitType.Accel, (byte)Unit.Accel.ftPs2);

		[NonSerialized]
		private readonly UnitID EngineSpeedUnitID = new UnitID((byte)UnitType.EngineSpeed, (byte)Unit.EngineSpeed.rpm);

		[NonSerialized]
		private readonly UnitID SpeedUnitID = new UnitID((byte)UnitType.Speed, (byte)Unit.Speed.fps);

		[NonSerialized]
		private readonly UnitID TimeUnitID = new UnitID((byte)UnitType.Time, (byte)Unit.Time.ms);

		[NonSerialized]
		private readonly UnitID TorqueUnitID = new UnitID((byte)UnitType.Torque, (byte)Unit.Torque.ftlb);

		private ChannelID xChannel;

		[XmlElement(Order = 0)]
		public ChannelID XChannel
		{
			get => xChannel;
			set
			{
				if (value != xChannel)
				{
					if (value != xChannel)
					{
						// Points are dropped when the source channel changes or either side is
						// null, since the stored trigger values would no longer match the new X
						// unit.
						if (value == null || xChannel == null || (value.SourceChannel != xChannel.SourceChannel))
							loadPoints.Clear();
					}

					xChannel = value;
				}
			}
		}

		private LoadControlSource yChannel;

		[XmlElement(Order = 1)]
		public LoadControlSource YChannel
		{
			get => yChannel;
			set
			{
				if (value != yChannel)
				{
					// Changing the Y source always empties the table because stored targets are in
					// the old source's unit.
					loadPoints.Clear();
					yChannel = value;
				}
			}
		}

		[XmlElement(Order = 2)]
		public List<LoadPoint> loadPoints = new List<LoadPoint>();

		public LoadPoint this[int index]
		{
			get
			{
				// With no X channel the trigger is a time in ms; an engine-speed channel gives
				// rpm; any other channel is treated as a speed in ft/s.
				var timeUnitID = xChannel == null ? TimeUnitID : (xChannel.SourceChannel == (uint)ChannelSource.EngineSpeed ? EngineSpeedUnitID : SpeedUnitID);

				//get the golbal selected unit
				var selectedUnitId = UnitsManager.GetSelectedUnit((UnitType)timeUnitID.GenericType).Id;

				//convert to selected.
				var convertedTrigger = UnitsManager.Convert(timeUnitID, selectedUnitId, loadPoints[index].TriggerValue);

				double convertedLoad;

				// Power targets are passed through as stored; every other Y source goes through
				// the selected-unit conversion.
				if (yChannel == LoadControlSource.Power)
				{
					//don't convert power into selected
					convertedLoad = loadPoints[index].TargetValue;
				}
				else
				{
					// get the time unit ID
					if (yChannel == LoadControlSource.EngineSpeed)
						timeUnitID = EngineSpeedUnitID;

					else if (yChannel == LoadControlSource.Speed)
						timeUnitID = SpeedUnitID;

					else if (yChannel == LoadControlSource.Torque)
						timeUnitID = TorqueUnitID;

					else if (yChannel == LoadControlSource.LongitudinalAcceleration)
						timeUnitID = AccelUnitID;

					// get the global selected unit
					selectedUnitId = UnitsManager.GetSelectedUnit((UnitType)timeUnitID.GenericType).Id;

					convertedLoad = UnitsManager.Convert(timeUnitID, selectedUnitId, loadPoints[index].TargetValue);
				}



				return new LoadPoint
				{
					TargetValue = convertedLoad,
					TriggerValue = convertedTrigger
				};
			}
			set
			{
				var timeUnitID = xChannel == null ? TimeUnitID : (xChannel.SourceChannel == (uint)ChannelSource.EngineSpeed ? EngineSpeedUnitID : SpeedUnitID);

				//get the golbal selected unit
				var selectedUnitID = UnitsManager.GetSelectedUnit((UnitType)timeUnitID.GenericType).Id;

				//convert to unconverted from selected
				var unConvertedTrigger = UnitsManager.Convert(selectedUnitID, timeUnitID, value.TriggerValue);

				double unConvertedLoad;

				if (yChannel == LoadControlSource.Power)
				{
					//don't convert power since there is no channel for power
					unConvertedLoad = value.TargetValue;
				}
				else
				{
					// get the time unit ID
					if (yChannel == LoadControlSource.EngineSpeed)
						timeUnitID = EngineSpeedUnitID;

					else if (yChannel == LoadControlSource.Speed)
						timeUnitID = SpeedUnitID;

					else if (yChannel == LoadControlSource.Torque)
						timeUnitID = TorqueUnitID;

					else if (yChannel == LoadControlSource.LongitudinalAcceleration)
						timeUnitID = AccelUnitID;

					// get the global selected unit
					selectedUnitID = UnitsManager.GetSelectedUnit((UnitType)timeUnitID.GenericType).Id;

					unConvertedLoad = UnitsManager.Convert(selectedUnitID, timeUnitID, value.TargetValue);
				}



				// Unlike Add, this setter does not check that trigger values stay increasing.
				loadPoints[index] = new LoadPoint(unConvertedLoad, unConvertedTrigger);
			}
		}

		public void Add(LoadPoint point)
		{
			var timeUnitID = xChannel == null ? TimeUnitID : (xChannel.SourceChannel == (uint)ChannelSource.EngineSpeed ? EngineSpeedUnitID : SpeedUnitID);

			//get the golbal selected unit
			var selectedUnitID = UnitsManager.GetSelectedUnit((UnitType)timeUnitID.GenericType).Id;
			
			// change the x value to the unconverted value
			var unConvertedTrigger = UnitsManager.Convert(selectedUnitID, timeUnitID, point.TriggerValue);

			double unConvertedLoad;
			// change the y value to the unconverted value
			if (yChannel == LoadControlSource.Power)
			{
				//don't convert power into selected
				unConvertedLoad = point.TargetValue;
			}
			else
			{
				// get the time unit ID
				if (yChannel == LoadControlSource.EngineSpeed)
					timeUnitID = EngineSpeedUnitID;

				else if (yChannel == LoadControlSource.Speed)
					timeUnitID = SpeedUnitID;

				else if (yChannel == LoadControlSource.Torque)
					timeUnitID = TorqueUnitID;

				else if (yChannel == LoadControlSource.LongitudinalAcceleration)
					timeUnitID = AccelUnitID;

				// get the global selected unit
				selectedUnitID = UnitsManager.GetSelectedUnit((UnitType)timeUnitID.GenericType).Id;

				unConvertedLoad = UnitsManager.Convert(selectedUnitID, timeUnitID, point.TargetValue);
			}
			// Points are only appended when their trigger is strictly greater than the last one,
			// so the table stays strictly increasing; a duplicate or smaller trigger is silently
			// dropped.
			if (loadPoints.Count == 0 || unConvertedTrigger > loadPoints[loadPoints.Count - 1].TriggerValue)
				loadPoints.Add(new LoadPoint(unConvertedLoad, unConvertedTrigger));
		}

		public LoadPoint GetUnconvertedPoint(int index)
		{
			// An index past the end returns a new zero point instead of throwing; a negative index
			// is not guarded here.
			return loadPoints.Count > index ? loadPoints[index] : new LoadPoint();
		}

		public void SetUnconvertedPoint(int index, LoadPoint point)
		{
			if (index >= 0 && index < loadPoints.Count)
				loadPoints[index] = point;
		}

		/// <summary>
		/// Clears <see cref="loadPoints"/>.
		/// </summary>
		public void Clear()
		{
			loadPoints.Clear();
		}

		public int Count()
		{
			return loadPoints.Count;
		}

		public LoadPointCollection GetCollection()
		{
			var retval = new LoadPointCollection();
			foreach (var point in loadPoints)
				retval.Add(point);
			return retval;
		}

		public void SetCollection(LoadPointCollection collection)
		{
			loadPoints.Clear();
			// Everything after the first trigger that fails to increase is cut, e.g. triggers 10,
			// 20, 15, 30 keep only 10 and 20. The caller's collection is modified in place.
			for (var i = 0; i < collection.Count - 1; i++)
			{
				if (collection[i + 1].TriggerValue <= collection[i].TriggerValue)
				{
					//get rid of all of the points after this one bc
					// there is a non monotoically increasing point.
					collection.RemoveRange(i + 1, collection.Count - (i + 1));
					break;
				}
			}
			foreach (var point in collection)
			{
				loadPoints.Add(point);
			}
		}
	}
}
