/*
 * Holds one timestamped float reading for a channel ID and groups the static lookup tables that
 * describe every channel ID: its wire type and byte width, its hardware group index 0 to 3, its
 * class, and its display precision. Response sizing chains GetChannelType into
 * GetChannelValueSize, so a channel's byte count always follows from its type, and a batch total
 * is the sum over each ID. The class, association and hardware-group lookups all switch over the
 * same 48 IDs, the four indexed copies of twelve families, so IsAssociatedToDeviceChannel can be
 * checked before GetHWChannelAssociation to avoid its exception. Precision is looked up separately
 * and does not depend on the wire type.
 */
using System;

namespace DORLATIX.Devices.PC5.Channels
{
	/// <summary>
	/// Immutable value type: the three get-only properties are assigned only in the constructor, so
	/// a reading cannot change after creation, and default(DeviceChannelStatus) carries the enum's
	/// zero ID, DateTime.MinValue and 0.
	/// </summary>
	public struct DeviceChannelStatus
	{
		public DeviceChannelStatus(DeviceChannelID id, DateTime timestamp, float value)
		{
			Id = id;
			// The timestamp is stored exactly as passed; no conversion between UTC and local time
			// happens here, so callers must agree on its DateTimeKind.
			Timestamp = timestamp;
			Value = value;
		}

		public DeviceChannelID Id { get; }
		public DateTime Timestamp { get; }
		public float Value { get; }


		/// <summary>
		/// Returns the number of bytes one value of this channel occupies, e.g. RPM0 maps to U16
		/// and so to 2; an ID whose type comes back INVALID yields -1 rather than throwing.
		/// </summary>
		public static int GetResponseSize(DeviceChannelID id)
		{
			// The result depends only on the type table, so adding a new ID to GetChannelType is
			// enough for it to be sized here.
			return GetChannelValueSize(GetChannelType(id));
		}

		/// <summary>
		/// Sums the per-ID byte widths in array order, e.g. [RPM0, PulseWidthIn0, Gear] gives 2 + 4
		/// + 1 = 7; an empty array gives 0, a null array throws when enumerated, and each ID typed
		/// INVALID contributes -1 to the sum instead of being skipped.
		/// </summary>
		public static int GetResponseSize(DeviceChannelID[] ids)
		{ 
			int size = 0;

			foreach (DeviceChannelID id in ids)
			{
                // Duplicate IDs are counted once per occurrence, so the total matches the array as
                // given, not a set of distinct channels.
                DeviceChannelType type = GetChannelType(id);
                size += GetChannelValueSize(type);
			}
			return size;
		}


		//this is relation between particular DeviceChannel and DeviceChannelClass. In this case it's not N:1, N:N or 1:N, but 1:1.
		public static DeviceChannelClass getDeviceChannelClass(DeviceChannelID id)
		{
			// Any ID outside the 48 cases below, such as SystemVoltage or TPS, keeps this
			// DefaultVehicle value, so the method never throws and never returns an unassigned
			// class.
			DeviceChannelClass chanClass=DeviceChannelClass.DefaultVehicle;

			// The trailing digit is ignored here: RPM0 through RPM3 all map to RPM, and the index
			// is obtained separately from GetHWChannelAssociation.
			switch (id)
            {
				case DeviceChannelID.RPM0:
				case DeviceChannelID.RPM1:
				case DeviceChannelID.RPM2:
				case DeviceChannelID.RPM3:
					chanClass=DeviceChannelClass.RPM;
					break;

				case DeviceChannelID.PulseWidthIn0:
				case DeviceChannelID.PulseWidthIn1:
				case DeviceChannelID.PulseWidthIn2:
				case DeviceChannelID.PulseWidthIn3:
					chanClass=DeviceChannelClass.PulseWidthIn;
					break;

				case DeviceChannelID.PulseWidthOut0:
				case DeviceChannelID.PulseWidthOut1:
				case DeviceChannelID.PulseWidthOut2:
				case DeviceChannelID.PulseWidthOut3:
					chanClass=DeviceChannelClass.PulseWidthOut;
					break;

				case DeviceChannelID.PeriodIn0:
				case DeviceChannelID.PeriodIn1:
				case DeviceChannelID.PeriodIn2:
				case DeviceChannelID.PeriodIn3:
					chanClass=DeviceChannelClass.PeriodIn;
					break;

				case DeviceChannelID.PeriodOut0:
				case DeviceChannelID.PeriodOut1:
				case DeviceChannelID.PeriodOut2:
				case DeviceChannelID.PeriodOut3:
					chanClass=DeviceChannelClass.PeriodOut;
					break;

				case DeviceChannelID.NumberOfEventsIn0:
				case DeviceChannelID.NumberOfEventsIn1:
				case DeviceChannelID.NumberOfEventsIn2:
				case DeviceChannelID.NumberOfEventsIn3:
					chanClass=DeviceChannelClass.NumberOfEventsIn;
					break;

				case DeviceChannelID.NumberOfEventsOut0:
				case DeviceChannelID.NumberOfEventsOut1:
				case DeviceChannelID.NumberOfEventsOut2:
				case DeviceChannelID.NumberOfEventsOut3:
					chanClass=DeviceChannelClass.NumberOfEventsOut;
					break;

				case DeviceChannelID.DutyCycleIn0:
				case DeviceChannelID.DutyCycleIn1:
				case DeviceChannelID.DutyCycleIn2:
				case DeviceChannelID.DutyCycleIn3:
					chanClass=DeviceChannelClass.DutyCycleIn;
					break;

				case DeviceChannelID.DutyCycleOut0:
				case DeviceChannelID.DutyCycleOut1:
				case DeviceChannelID.DutyCycleOut2:
				case DeviceChannelID.DutyCycleOut3:
					chanClass=DeviceChannelClass.DutyCycleOut;
					break;

				case DeviceChannelID.DegreeIn0:
				case DeviceChannelID.DegreeIn1:
				case DeviceChannelID.DegreeIn2:
				case DeviceChannelID.DegreeIn3:
					chanClass=DeviceChannelClass.DegreeIn;
					break;

				case DeviceChannelID.DegreeOut0:
				case DeviceChannelID.DegreeOut1:
				case DeviceChannelID.DegreeOut2:
				case DeviceChannelID.DegreeOut3:
					chanClass=DeviceChannelClass.DegreeOut;
					break;

				case DeviceChannelID.Adjustment0:
				case DeviceChannelID.Adjustment1:
				case DeviceChannelID.Adjustment2:
				case DeviceChannelID.Adjustment3:
					// Adjustment0 to Adjustment3 form their own class; FuelAdjustment and
					// IgnitionAdjustment IDs are not among these cases and fall back to
					// DefaultVehicle.
					chanClass=DeviceChannelClass.Adjustment;
					break;
            }
			return chanClass;
		}


		//divides DeviceChannels in two categories:
		//(1) those associated to DeviceChannels (4 HWOutputChannel groups - e.g. RPM0, PulseWidthIn0 .. and Adjustment0)
		//(2) those not associated - e.g. SystemVoltage, TPS
		public static bool IsAssociatedToDeviceChannel(DeviceChannelID id)
		{
			// Returns true for exactly the 48 IDs that GetHWChannelAssociation maps without
			// throwing, so it works as the guard for that call; adding an indexed channel family
			// means updating both switches and getDeviceChannelClass together.
			switch (id)
			{
				case DeviceChannelID.RPM0:
				case DeviceChannelID.PulseWidthIn0:
				case DeviceChannelID.PeriodIn0:
				case DeviceChannelID.DutyCycleIn0:
				case DeviceChannelID.DegreeIn0:
				case DeviceChannelID.NumberOfEventsIn0:
				case DeviceChannelID.PulseWidthOut0:
				case DeviceChannelID.PeriodOut0:
				case DeviceChannelID.DutyCycleOut0:
				case DeviceChannelID.DegreeOut0:
				case DeviceChannelID.NumberOfEventsOut0:
				case DeviceChannelID.Adjustment0:

				case DeviceChannelID.RPM1:
				case DeviceChannelID.PulseWidthIn1:
				case DeviceChannelID.PeriodIn1:
				case DeviceChannelID.DutyCycleIn1:
				case DeviceChannelID.DegreeIn1:
				case DeviceChannelID.NumberOfEventsIn1:
				case DeviceChannelID.PulseWidthOut1:
				case DeviceChannelID.PeriodOut1:
				case DeviceChannelID.DutyCycleOut1:
				case DeviceChannelID.DegreeOut1:
				case DeviceChannelID.NumberOfEventsOut1:
				case DeviceChannelID.Adjustment1:

				case DeviceChannelID.RPM2:
				case DeviceChannelID.PulseWidthIn2:
				case DeviceChannelID.PeriodIn2:
				case DeviceChannelID.DutyCycleIn2:
				case DeviceChannelID.DegreeIn2:
				case DeviceChannelID.NumberOfEventsIn2:
				case DeviceChannelID.PulseWidthOut2:
				case DeviceChannelID.PeriodOut2:
				case DeviceChannelID.DutyCycleOut2:
				case DeviceChannelID.DegreeOut2:
				case DeviceChannelID.NumberOfEventsOut2:
				case DeviceChannelID.Adjustment2:

				case DeviceChannelID.RPM3:
				case DeviceChannelID.PulseWidthIn3:
				case DeviceChannelID.PeriodIn3:
				case DeviceChannelID.DutyCycleIn3:
				case DeviceChannelID.DegreeIn3:
				case DeviceChannelID.NumberOfEventsIn3:
				case DeviceChannelID.PulseWidthOut3:
				case DeviceChannelID.PeriodOut3:
				case DeviceChannelID.DutyCycleOut3:
				case DeviceChannelID.DegreeOut3:
				case DeviceChannelID.NumberOfEventsOut3:
				case DeviceChannelID.Adjustment3:
					return true;

				// Every ID without a group suffix, including unknown raw values, lands here.
				default:
					return false;
			}
		}


		/// <summary>
		/// Returns the group index encoded in the ID's trailing digit, e.g. DegreeOut2 gives 2 and
		/// Adjustment0 gives 0, so callers can address the same hardware group across all twelve
		/// families.
		/// </summary>
		public static int GetHWChannelAssociation(DeviceChannelID id)
		{
			switch (id)
			{
				case DeviceChannelID.RPM0:
				case DeviceChannelID.PulseWidthIn0:
				case DeviceChannelID.PeriodIn0:
				case DeviceChannelID.DutyCycleIn0:
				case DeviceChannelID.DegreeIn0:
				case DeviceChannelID.NumberOfEventsIn0:
				case DeviceChannelID.PulseWidthOut0:
				case DeviceChannelID.PeriodOut0:
				case DeviceChannelID.DutyCycleOut0:
				case DeviceChannelID.DegreeOut0:
				case DeviceChannelID.NumberOfEventsOut0:
				case DeviceChannelID.Adjustment0:
					return 0;

				case DeviceChannelID.RPM1:
				case DeviceChannelID.PulseWidthIn1:
				case DeviceChannelID.PeriodIn1:
				case DeviceChannelID.DutyCycleIn1:
				case DeviceChannelID.DegreeIn1:
				case DeviceChannelID.NumberOfEventsIn1:
				case DeviceChannelID.PulseWidthOut1:
				case DeviceChannelID.PeriodOut1:
				case DeviceChannelID.DutyCycleOut1:
				case DeviceChannelID.DegreeOut1:
				case DeviceChannelID.NumberOfEventsOut1:
				case DeviceChannelID.Adjustment1:
					return 1;

				case DeviceChannelID.RPM2:
				case DeviceChannelID.PulseWidthIn2:
				case DeviceChannelID.PeriodIn2:
				case DeviceChannelID.DutyCycleIn2:
				case DeviceChannelID.DegreeIn2:
				case DeviceChannelID.NumberOfEventsIn2:
				case DeviceChannelID.PulseWidthOut2:
				case DeviceChannelID.PeriodOut2:
				case DeviceChannelID.DutyCycleOut2:
				case DeviceChannelID.DegreeOut2:
				case DeviceChannelID.NumberOfEventsOut2:
				case DeviceChannelID.Adjustment2:
					return 2;

				case DeviceChannelID.RPM3:
				case DeviceChannelID.PulseWidthIn3:
				case DeviceChannelID.PeriodIn3:
				case DeviceChannelID.DutyCycleIn3:
				case DeviceChannelID.DegreeIn3:
				case DeviceChannelID.NumberOfEventsIn3:
				case DeviceChannelID.PulseWidthOut3:
				case DeviceChannelID.PeriodOut3:
				case DeviceChannelID.DutyCycleOut3:
				case DeviceChannelID.DegreeOut3:
				case DeviceChannelID.NumberOfEventsOut3:
				case DeviceChannelID.Adjustment3:
					return 3;

				default:
					// Any other ID, for example TPS or SystemVoltage, raises ArgumentException
					// here, which is why callers that are not sure should test
					// IsAssociatedToDeviceChannel first.
					throw new ArgumentException("Channel is not associated with a device hw channel");
			}
		}

		

		/// <summary>
		/// Maps a wire type to its byte width: 8-bit types give 1, 16-bit types give 2, and 32-bit
		/// integer and float types give 4.
		/// </summary>
		public static int GetChannelValueSize(DeviceChannelType type)
		{
			switch (type)
			{
				case DeviceChannelType.U8:
				case DeviceChannelType.S8:
					return 1;

				case DeviceChannelType.U16:
				case DeviceChannelType.S16:
					return 2;

				case DeviceChannelType.U32:
				case DeviceChannelType.S32:
				case DeviceChannelType.F32:
					return 4;

				default:
					// INVALID and any other unlisted type give -1, which GetResponseSize passes
					// straight through, so callers must treat a negative size as unknown.
					return -1;
			}
		}


		/// <summary>
		/// Maps each channel ID to the type its value has on the wire; within one hardware group
		/// the families differ, e.g. RPM0 and DutyCycleIn0 are U16, DegreeIn0 is S16,
		/// PulseWidthIn0, PeriodIn0 and NumberOfEventsIn0 are U32, and Adjustment0 is S32.
		/// </summary>
		public static DeviceChannelType GetChannelType(DeviceChannelID id)
		{
			switch (id)
			{
				case DeviceChannelID.DigitalInput0:
				case DeviceChannelID.DigitalInput1:
				case DeviceChannelID.DigitalInput2:
				case DeviceChannelID.DigitalInput3:

				case DeviceChannelID.MapPosition:
				case DeviceChannelID.Gear:
				case DeviceChannelID.GearFiltered:

				case DeviceChannelID.TargetAFR0:
				case DeviceChannelID.TargetAFR1:

				case DeviceChannelID.J1850BatteryVoltage:
				case DeviceChannelID.J1850IAC:

				case DeviceChannelID.CPULoad:
				case DeviceChannelID.NumberOfErrors:

				case DeviceChannelID.O2Flags0:
				case DeviceChannelID.O2Flags1:

				case DeviceChannelID.NoTrimZone:

				case DeviceChannelID.MultiMapPosition:
					// Unsigned single-byte channels, so each of these adds 1 to a response size.
					return DeviceChannelType.U8;

				case DeviceChannelID.Integrator0:
				case DeviceChannelID.Integrator1:
					// The two integrator channels are the only signed single-byte ones, so their
					// raw byte must be read as sbyte to keep negative values.
					return DeviceChannelType.S8;

				case DeviceChannelID.AnalogTicks0:
				case DeviceChannelID.AnalogTicks1:
				case DeviceChannelID.AnalogTicks2:
				case DeviceChannelID.AnalogTicks3:
				case DeviceChannelID.AnalogTicks4:
				case DeviceChannelID.AnalogVolts0:
				case DeviceChannelID.AnalogVolts1:
				case DeviceChannelID.AnalogVolts2:
				case DeviceChannelID.AnalogVolts3:
				case DeviceChannelID.AnalogVolts4:

				case DeviceChannelID.AnalogOutTicks0:
				case DeviceChannelID.AnalogOutTicks1:
				case DeviceChannelID.AnalogOutVolts0:
				case DeviceChannelID.AnalogOutVolts1:

				case DeviceChannelID.EngineRPM:
				case DeviceChannelID.Speed:
				case DeviceChannelID.RPM0:
				case DeviceChannelID.DutyCycleIn0:
				case DeviceChannelID.DutyCycleOut0:
				case DeviceChannelID.RPM1:
				case DeviceChannelID.DutyCycleIn1:
				case DeviceChannelID.DutyCycleOut1:
				case DeviceChannelID.RPM2:
				case DeviceChannelID.DutyCycleIn2:
				case DeviceChannelID.DutyCycleOut2:
				case DeviceChannelID.RPM3:
				case DeviceChannelID.DutyCycleIn3:
				case DeviceChannelID.DutyCycleOut3:

				case DeviceChannelID.VrInRPM:

				case DeviceChannelID.TPSVolts:
				case DeviceChannelID.TPSTicks:

				case DeviceChannelID.SystemVoltage:

				case DeviceChannelID.VrOutRPM:

				case DeviceChannelID.J1850RPM:
				case DeviceChannelID.J1850Speed:
				case DeviceChannelID.J1850EngineTemperature:
				case DeviceChannelID.J1850IntakeAirTemperature:
				case DeviceChannelID.J1850IgnitionAdvanceFront:
				case DeviceChannelID.J1850IgnitionAdvanceRear:

				case DeviceChannelID.J1850IdleRPM:
				case DeviceChannelID.J1850ManifoldPressure:
				case DeviceChannelID.J1850TPS:
				case DeviceChannelID.J1850PulseWidthFront:
				case DeviceChannelID.J1850PulseWidthRear:
				case DeviceChannelID.J1850AccelEnrichment:
				case DeviceChannelID.J1850DecelEnleanment:

				case DeviceChannelID.J1850KnockFront:
				case DeviceChannelID.J1850KnockRear:

				case DeviceChannelID.TPS:

				case DeviceChannelID.WB2AFR0:
				case DeviceChannelID.WB2Lambda0:
				case DeviceChannelID.WB2Flags0:
				case DeviceChannelID.WB2AFR1:
				case DeviceChannelID.WB2Lambda1:
				case DeviceChannelID.WB2Flags1:

				case DeviceChannelID.O2Volts0:
				case DeviceChannelID.O2Volts1:
				case DeviceChannelID.O2TemperatureVolts0:
				case DeviceChannelID.O2TemperatureVolts1:
				case DeviceChannelID.O2Trim0:
				case DeviceChannelID.O2Trim1:
				case DeviceChannelID.O2OutVolts0:
				case DeviceChannelID.O2OutVolts1:

				case DeviceChannelID.TrimPotVolts0:
				case DeviceChannelID.TrimPotVolts1:
				case DeviceChannelID.TrimPotVolts2:
					// Unsigned two-byte channels; this group holds the RPM and duty-cycle members
					// of each hardware group, plus analog, TPS, J1850, wideband and O2 readings.
					return DeviceChannelType.U16;

				case DeviceChannelID.DegreeIn0:
				case DeviceChannelID.DegreeOut0:
				case DeviceChannelID.DegreeIn1:
				case DeviceChannelID.DegreeOut1:
				case DeviceChannelID.DegreeIn2:
				case DeviceChannelID.DegreeOut2:
				case DeviceChannelID.DegreeIn3:
				case DeviceChannelID.DegreeOut3:

				case DeviceChannelID.EngineTemperature:
				case DeviceChannelID.Pressure:

				case DeviceChannelID.LongTermTrim0:
				case DeviceChannelID.LongTermTrim1:

				case DeviceChannelID.TPSRateOfChange:

				case DeviceChannelID.TrimPotPercent0:
				case DeviceChannelID.TrimPotPercent1:
				case DeviceChannelID.TrimPotPercent2:

				case DeviceChannelID.GlobalTrim:
					// Signed two-byte channels, including every degree input and output, so values
					// can be negative and must be read with sign extension.
					return DeviceChannelType.S16;

				case DeviceChannelID.DistanceTraveled:

				case DeviceChannelID.DigitalInputCount0:
				case DeviceChannelID.DigitalInputCount1:
				case DeviceChannelID.DigitalInputCount2:
				case DeviceChannelID.DigitalInputCount3:

				case DeviceChannelID.SpeedTicks:
				case DeviceChannelID.GearRatio:

				case DeviceChannelID.PulseWidthIn0:
				case DeviceChannelID.PeriodIn0:
				case DeviceChannelID.NumberOfEventsIn0:
				case DeviceChannelID.PulseWidthOut0:
				case DeviceChannelID.PeriodOut0:
				case DeviceChannelID.NumberOfEventsOut0:

				case DeviceChannelID.Flags0:

				case DeviceChannelID.PulseWidthIn1:
				case DeviceChannelID.PeriodIn1:
				case DeviceChannelID.NumberOfEventsIn1:
				case DeviceChannelID.PulseWidthOut1:
				case DeviceChannelID.PeriodOut1:
				case DeviceChannelID.NumberOfEventsOut1:

				case DeviceChannelID.Flags1:

				case DeviceChannelID.PulseWidthIn2:
				case DeviceChannelID.PeriodIn2:
				case DeviceChannelID.NumberOfEventsIn2:
				case DeviceChannelID.PulseWidthOut2:
				case DeviceChannelID.PeriodOut2:
				case DeviceChannelID.NumberOfEventsOut2:

				case DeviceChannelID.Flags2:

				case DeviceChannelID.PulseWidthIn3:
				case DeviceChannelID.PeriodIn3:
				case DeviceChannelID.NumberOfEventsIn3:
				case DeviceChannelID.PulseWidthOut3:
				case DeviceChannelID.PeriodOut3:
				case DeviceChannelID.NumberOfEventsOut3:

				case DeviceChannelID.Flags3:

				case DeviceChannelID.VrInTicks:
				case DeviceChannelID.VrInRevPeriod:
				case DeviceChannelID.VrSyncLossCount:
				case DeviceChannelID.VrFlags:

				case DeviceChannelID.EngineRunTime:

				case DeviceChannelID.VrOutTicks:
				case DeviceChannelID.VrOutRevPeriod:

				case DeviceChannelID.AutoTuneFlags:
				case DeviceChannelID.SystemFlags:
					
					// Unsigned four-byte channels: counters, periods, pulse widths, event counts
					// and the flag words of each hardware group.
					return DeviceChannelType.U32;

				case DeviceChannelID.Adjustment0:
				case DeviceChannelID.Adjustment1:
				case DeviceChannelID.Adjustment2:
				case DeviceChannelID.Adjustment3:

				case DeviceChannelID.VrPercentAccel:
					// The four adjustments and VrPercentAccel are the signed four-byte channels.
					return DeviceChannelType.S32;

				case DeviceChannelID.DeviceClock:
					// DeviceClock is also U32 but sits in its own case, so it is sized the same
					// way as the earlier U32 group.
					return DeviceChannelType.U32;

				default:
					// The raw numeric value is checked only after every named case has failed to
					// match.
					uint rawId = (uint)id;
					// The inclusive range 0xF001 to 0xF047 covers 71 raw IDs, all treated as
					// single-byte unsigned even though none of them has its own case.
					if (rawId >= 0xF001 && rawId <= 0xF047)
						return DeviceChannelType.U8;
					// Any other ID named in no case above gets INVALID, which makes
					// GetChannelValueSize and GetResponseSize return -1 for it.
					return DeviceChannelType.INVALID;
			}
		}


		/// <summary>
		/// Returns a precision of 3, 2, 1 or 0 per ID, chosen independently of the wire type:
		/// DeviceClock is U32 yet gets 3, and Speed is U16 yet gets 2.
		/// </summary>
		public static int GetChannelPrecision(DeviceChannelID id)
		{
			switch (id)
			{
				case DeviceChannelID.AnalogVolts0:
				case DeviceChannelID.AnalogVolts1:
				case DeviceChannelID.AnalogVolts2:
				case DeviceChannelID.AnalogVolts3:
				case DeviceChannelID.AnalogVolts4:
				case DeviceChannelID.AnalogOutVolts0:
				case DeviceChannelID.AnalogOutVolts1:
				case DeviceChannelID.GearRatio:
				case DeviceChannelID.TPSVolts:
				case DeviceChannelID.DeviceClock:
				case DeviceChannelID.WB2Lambda0:
				case DeviceChannelID.WB2Lambda1:
				case DeviceChannelID.O2Volts0:
				case DeviceChannelID.O2Volts1:
				case DeviceChannelID.O2TemperatureVolts0:
				case DeviceChannelID.O2TemperatureVolts1:
				case DeviceChannelID.O2OutVolts0:
				case DeviceChannelID.O2OutVolts1:
					// Volt, lambda, gear-ratio and clock channels get the highest precision, 3.
					return 3;

				case DeviceChannelID.DistanceTraveled:
				case DeviceChannelID.Speed:
				case DeviceChannelID.DutyCycleIn0:
				case DeviceChannelID.DutyCycleOut0:
				case DeviceChannelID.DegreeIn0:
				case DeviceChannelID.DegreeOut0:
				case DeviceChannelID.DutyCycleIn1:
				case DeviceChannelID.DutyCycleOut1:
				case DeviceChannelID.DegreeIn1:
				case DeviceChannelID.DegreeOut1:
				case DeviceChannelID.DutyCycleIn2:
				case DeviceChannelID.DutyCycleOut2:
				case DeviceChannelID.DegreeIn2:
				case DeviceChannelID.DegreeOut2:
				case DeviceChannelID.DutyCycleIn3:
				case DeviceChannelID.DutyCycleOut3:
				case DeviceChannelID.DegreeIn3:
				case DeviceChannelID.DegreeOut3:
				case DeviceChannelID.Adjustment0:
				case DeviceChannelID.Adjustment1:
				case DeviceChannelID.Adjustment2:
				case DeviceChannelID.Adjustment3:
				case DeviceChannelID.Pressure:
				case DeviceChannelID.LongTermTrim0:
				case DeviceChannelID.LongTermTrim1:
				case DeviceChannelID.J1850PulseWidthFront:
				case DeviceChannelID.J1850PulseWidthRear:
				case DeviceChannelID.TPSRateOfChange:
				case DeviceChannelID.WB2AFR0:
				case DeviceChannelID.WB2AFR1:
					// Distance, speed, duty-cycle, degree, adjustment, pressure, trim, J1850
					// pulse-width, TPS rate and wideband AFR channels get 2.
					return 2;

				case DeviceChannelID.VrPercentAccel:
				case DeviceChannelID.EngineTemperature:
				case DeviceChannelID.TargetAFR0:
				case DeviceChannelID.TargetAFR1:
				case DeviceChannelID.J1850Speed:
				case DeviceChannelID.J1850EngineTemperature:
				case DeviceChannelID.J1850IntakeAirTemperature:
				case DeviceChannelID.J1850IgnitionAdvanceFront:
				case DeviceChannelID.J1850IgnitionAdvanceRear:
				case DeviceChannelID.J1850BatteryVoltage:
				case DeviceChannelID.J1850TPS:
				case DeviceChannelID.TPS:
				case DeviceChannelID.TrimPotPercent0:
				case DeviceChannelID.TrimPotPercent1:
				case DeviceChannelID.TrimPotPercent2:
					// Temperatures, target AFRs, several J1850 values, TPS and trim-pot
					// percentages get 1.
					return 1;

				case DeviceChannelID.DigitalInput0:
				case DeviceChannelID.DigitalInput1:
				case DeviceChannelID.DigitalInput2:
				case DeviceChannelID.DigitalInput3:
				case DeviceChannelID.AnalogTicks0:
				case DeviceChannelID.AnalogTicks1:
				case DeviceChannelID.AnalogTicks2:
				case DeviceChannelID.AnalogTicks3:
				case DeviceChannelID.AnalogTicks4:
				case DeviceChannelID.AnalogOutTicks0:
				case DeviceChannelID.AnalogOutTicks1:
				case DeviceChannelID.MapPosition:
				case DeviceChannelID.EngineRPM:
				case DeviceChannelID.Gear:
				case DeviceChannelID.RPM0:
				case DeviceChannelID.PulseWidthIn0:
				case DeviceChannelID.PeriodIn0:
				case DeviceChannelID.NumberOfEventsIn0:
				case DeviceChannelID.PulseWidthOut0:
				case DeviceChannelID.PeriodOut0:
				case DeviceChannelID.NumberOfEventsOut0:
				case DeviceChannelID.RPM1:
				case DeviceChannelID.PulseWidthIn1:
				case DeviceChannelID.PeriodIn1:
				case DeviceChannelID.NumberOfEventsIn1:
				case DeviceChannelID.PulseWidthOut1:
				case DeviceChannelID.PeriodOut1:
				case DeviceChannelID.NumberOfEventsOut1:
				case DeviceChannelID.RPM2:
				case DeviceChannelID.PulseWidthIn2:
				case DeviceChannelID.PeriodIn2:
				case DeviceChannelID.NumberOfEventsIn2:
				case DeviceChannelID.PulseWidthOut2:
				case DeviceChannelID.PeriodOut2:
				case DeviceChannelID.NumberOfEventsOut2:
				case DeviceChannelID.RPM3:
				case DeviceChannelID.PulseWidthIn3:
				case DeviceChannelID.PeriodIn3:
				case DeviceChannelID.NumberOfEventsIn3:
				case DeviceChannelID.PulseWidthOut3:
				case DeviceChannelID.PeriodOut3:
				case DeviceChannelID.NumberOfEventsOut3:
				case DeviceChannelID.VrInTicks:
				case DeviceChannelID.VrInRevPeriod:
				case DeviceChannelID.VrInRPM:
				case DeviceChannelID.VrSyncLossCount:
				case DeviceChannelID.VrFlags:
				case DeviceChannelID.EngineRunTime:
				case DeviceChannelID.TPSTicks:
				case DeviceChannelID.SystemVoltage:
				case DeviceChannelID.Integrator0:
				case DeviceChannelID.Integrator1:
				case DeviceChannelID.GearFiltered:
				case DeviceChannelID.VrOutTicks:
				case DeviceChannelID.VrOutRevPeriod:
				case DeviceChannelID.VrOutRPM:
				case DeviceChannelID.DigitalInputCount0:
				case DeviceChannelID.DigitalInputCount1:
				case DeviceChannelID.DigitalInputCount2:
				case DeviceChannelID.DigitalInputCount3:
				case DeviceChannelID.SpeedTicks:
				case DeviceChannelID.Flags0:
				case DeviceChannelID.Flags1:
				case DeviceChannelID.Flags2:
				case DeviceChannelID.Flags3:
				case DeviceChannelID.AutoTuneFlags:
				case DeviceChannelID.SystemFlags:
				case DeviceChannelID.J1850RPM:
				case DeviceChannelID.J1850IdleRPM:
				case DeviceChannelID.J1850ManifoldPressure:
				case DeviceChannelID.J1850IAC:
				case DeviceChannelID.J1850AccelEnrichment:
				case DeviceChannelID.J1850DecelEnleanment:
				case DeviceChannelID.J1850KnockFront:
				case DeviceChannelID.J1850KnockRear:
				case DeviceChannelID.CPULoad:
				case DeviceChannelID.NumberOfErrors:
				case DeviceChannelID.FuelAdjustment0:
				case DeviceChannelID.FuelAdjustment1:
				case DeviceChannelID.FuelAdjustment2:
				case DeviceChannelID.FuelAdjustment3:
				case DeviceChannelID.IgnitionAdjustment0:
				case DeviceChannelID.IgnitionAdjustment1:
				case DeviceChannelID.IgnitionAdjustment2:
				case DeviceChannelID.IgnitionAdjustment3:
				case DeviceChannelID.WB2Flags0:
				case DeviceChannelID.WB2Flags1:
				case DeviceChannelID.O2Flags0:
				case DeviceChannelID.O2Flags1:
				case DeviceChannelID.O2Trim0:
				case DeviceChannelID.O2Trim1:
				case DeviceChannelID.TrimPotVolts0:
				case DeviceChannelID.TrimPotVolts1:
				case DeviceChannelID.TrimPotVolts2:
				case DeviceChannelID.GlobalTrim:
					// This explicit list and the default below both return 0, so every ID not
					// named in the higher cases, including the raw 0xF001 to 0xF047 range, gets 0
					// whether or not it appears here.
					return 0;

				default:
					return 0;
			}
		}



	}



}
