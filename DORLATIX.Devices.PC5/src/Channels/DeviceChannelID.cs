/*
 * Pins each channel ID that the device and this program share. Most members carry a Channel
 * attribute with a label and one of two forms: a number and a flag, or a flag and
 * ChannelVisibility.Hidden. A few also carry AlwaysSample. Regular channels lie between 1 and 249,
 * where explicit values anchor most groups, later members count up by one, and gaps separate the
 * groups. MaxChannelID (255) is above every regular ID. Flag breakouts count up implicitly from
 * FlagsBreakoutStart (0xF000), beyond a byte, which the uint base holds. None, the FuelAdjustment
 * and IgnitionAdjustment members, NoTrimZone, MultiMapPosition, MaxChannelID and
 * FlagsBreakoutStart carry no attribute.
 */
using DORLATIX.Channels;


namespace DORLATIX.Devices.PC5.Channels
{
	/// <summary>
	/// The numeric values are fixed IDs shared with the device, so explicit values pin each block
	/// to its slot. Inserting a member before an implicitly numbered one shifts every ID after it
	/// until the next explicit value.
	/// </summary>
	public enum DeviceChannelID : uint
	{
		/// <summary>
		/// Zero is reserved to mean no channel. The first real channel starts at 1.
		/// </summary>
		None = 0,



		//
		//	Digital Channels
		//
		[Channel("Digital 1",				true, ChannelVisibility.Hidden)]
		DigitalInput0 = 1,

		/// <summary>
		/// DigitalInput1 is 2. The four digital inputs take 1 to 4 implicitly, so DistanceTraveled
		/// lands on 5, just below the explicit 6.
		/// </summary>
		[Channel("Digital 2",				true, ChannelVisibility.Hidden)]
		DigitalInput1,

		[Channel("Digital 3",				true, ChannelVisibility.Hidden)]
		DigitalInput2,

		[Channel("Digital 4",				true, ChannelVisibility.Hidden)]
		DigitalInput3,

		/// <summary>
		/// DistanceTraveled uses the form with a number and a flag, and passes no ChannelVisibility
		/// argument, unlike the four digital entries above it.
		/// </summary>
		[Channel("Distance Traveled",		2, true)]
		DistanceTraveled,

		/// <summary>
		/// Explicit 6 restarts numbering after DistanceTraveled (5), so counts 1 to 4 are 6 to 9.
		/// Values 10 and 11 are left unused.
		/// </summary>
		[Channel("Digital Count 1",			true, ChannelVisibility.Hidden)]
		DigitalInputCount0 = 6,

		[Channel("Digital Count 2",			true, ChannelVisibility.Hidden)]
		DigitalInputCount1,

		[Channel("Digital Count 3",			true, ChannelVisibility.Hidden)]
		DigitalInputCount2,

		[Channel("Digital Count 4",			true, ChannelVisibility.Hidden)]
		DigitalInputCount3,



		//
		//	Speed Channels
		//
		[Channel("Speed Tics",				true, ChannelVisibility.Hidden)]
		SpeedTicks = 12,



		//
		//	Analog / Voltage Channels
		//
		[Channel("ADC Tics 1",				true, ChannelVisibility.Hidden)]
		AnalogTicks0,

		/// <summary>
		/// AnalogTicks1 is 14. AnalogTicks0 has no explicit value and follows SpeedTicks (12) at
		/// 13, so moving SpeedTicks would move the whole analog group.
		/// </summary>
		[Channel("ADC Tics 2",				true, ChannelVisibility.Hidden)]
		AnalogTicks1,

		[Channel("ADC Tics 3",				true, ChannelVisibility.Hidden)]
		AnalogTicks2,

		[Channel("ADC Tics 4",				true, ChannelVisibility.Hidden)]
		AnalogTicks3,

		[Channel("ADC Tics 5",				true, ChannelVisibility.Hidden)]
		AnalogTicks4,

		/// <summary>
		/// AnalogVolts0 is 18, five above AnalogTicks0, and each volts entry stays five above its
		/// ticks entry. For example, AnalogTicks2 is 15 and AnalogVolts2 is 20.
		/// </summary>
		[Channel("ADC 1",					3, true)]
		AnalogVolts0,

		[Channel("ADC 2",					3, true)]
		AnalogVolts1,

		[Channel("ADC 3",					3, true)]
		AnalogVolts2,

		[Channel("ADC 4",					3, true)]
		AnalogVolts3,

		[Channel("ADC 5",					3, true)]
		AnalogVolts4,

		/// <summary>
		/// AnalogVolts4 ends at 22, so pinning this to 23 matches the implicit next value. Both DAC
		/// pairs then run 23 to 26.
		/// </summary>
		[Channel("DAC Tics 1",				true, ChannelVisibility.Hidden)]
		AnalogOutTicks0 = 23,

		[Channel("DAC Tics 2",				true, ChannelVisibility.Hidden)]
		AnalogOutTicks1,

		/// <summary>
		/// AnalogOutVolts0 is 25, two above AnalogOutTicks0 (23), so each DAC volts entry sits two
		/// above its ticks entry.
		/// </summary>
		[Channel("DAC 1",					3, true)]
		AnalogOutVolts0,

		[Channel("DAC 2",					3, true)]
		AnalogOutVolts1,



		//
		//	Input Channels
		//
		[Channel("Map Position",			0, true)]
		MapPosition = 27,

		/// <summary>
		/// AlwaysSample marks a channel as sampled regardless of selection. Only RPM, speed, gear
		/// ratio, gear, TPS and the WB AFR and lambda channels carry it.
		/// </summary>
		[AlwaysSample]
		[Channel("Engine RPM",				0, true)]
		EngineRPM,

		/// <summary>
		/// Speed is 29, counting on from MapPosition (27) and EngineRPM (28). Gear ends at 31, one
		/// below RPM0 (32). C# accepts duplicate enum values without error, so a member inserted
		/// here would silently give Gear the same value as RPM0.
		/// </summary>
		[AlwaysSample]
		[Channel("Speed",					2, true)]
		Speed,

		[AlwaysSample]
		[Channel("Gear Ratio",				3, true)]
		GearRatio,

		[AlwaysSample]
		[Channel("Gear",					0, true)]
		Gear,

		/// <summary>
		/// Each timer channel owns a 16-ID block starting at 32 + 16 × index: 32, 48, 64 and 80.
		/// Inside a block, IN values sit at +1 to +4, the IN count at +7, OUT values at +8 to +12,
		/// the adjustment at +14 and the flags at +15.
		/// </summary>
		[Channel("RPM 1",					true, ChannelVisibility.Hidden)]
		RPM0 = 32,

		/// <summary>
		/// PulseWidthIn0 is 33, offset +1 in the first timer block. The IN entries count up
		/// implicitly from RPM0 to DegreeIn0 at 36.
		/// </summary>
		[Channel("Pulse Width IN 1",		3, true)]
		PulseWidthIn0,

		[Channel("Cycle Time IN 1",			3, true)]
		PeriodIn0,

		[Channel("Duty Cycle IN 1",			2, true)]
		DutyCycleIn0,

		[Channel("Degree IN 1",				2, true)]
		DegreeIn0,

		/// <summary>
		/// Explicit 39 skips 37 and 38, keeping the count at offset 7 of the block. Each later
		/// block repeats this with 55, 71 and 87.
		/// </summary>
		[Channel("Count IN 1",				true, ChannelVisibility.Hidden)]
		NumberOfEventsIn0 = 39,

		/// <summary>
		/// Explicit 40 keeps the OUT group at offset 8, which is 32 + 8.
		/// </summary>
		[Channel("Pulse Width OUT 1",		3, true)]
		PulseWidthOut0 = 40,

		/// <summary>
		/// PeriodOut0 is 41. The OUT entries count up from PulseWidthOut0 (40) to
		/// NumberOfEventsOut0 at 44, which is offset +12.
		/// </summary>
		[Channel("Cycle Time OUT 1",		3, true)]
		PeriodOut0,

		[Channel("Duty Cycle OUT 1",		2, true)]
		DutyCycleOut0,

		[Channel("Degree OUT 1",			2, true)]
		DegreeOut0,

		[Channel("Count OUT 1",				true, ChannelVisibility.Hidden)]
		NumberOfEventsOut0,

		/// <summary>
		/// Explicit 46 skips 45, so the adjustment sits at offset 14 and Flags0 at 47 closes the
		/// block.
		/// </summary>
		[Channel("Adjustment 1",			2, true)]
		Adjustment0 = 46,

		/// <summary>
		/// Flags0 is 47, which is 32 + 15, the last ID of the block from 32 to 47. The breakout
		/// entries labelled "Channel 1" carry the matching TmrFlags0 names.
		/// </summary>
		[Channel("Flags 1",					true, ChannelVisibility.Hidden)]
		Flags0,

		/// <summary>
		/// RPM1 = 48 = 32 + 16 × 1 starts the second block. A block's explicit values (RPM, IN
		/// count, OUT start, adjustment) must move together to keep its offsets.
		/// </summary>
		[Channel("RPM 2",					true, ChannelVisibility.Hidden)]
		RPM1 = 48,

		[Channel("Pulse Width IN 2",		3, true)]
		PulseWidthIn1,

		[Channel("Cycle Time IN 2",			3, true)]
		PeriodIn1,

		[Channel("Duty Cycle IN 2",			2, true)]
		DutyCycleIn1,

		[Channel("Degree IN 2",				2, true)]
		DegreeIn1,

		/// <summary>
		/// 55 = 48 + 7, which skips 53 and 54 after DegreeIn1 (52).
		/// </summary>
		[Channel("Count IN 2",				true, ChannelVisibility.Hidden)]
		NumberOfEventsIn1 = 55,

		/// <summary>
		/// 56 = 48 + 8 is also the implicit next value after 55, so writing it explicitly pins the
		/// slot without changing it.
		/// </summary>
		[Channel("Pulse Width OUT 2",		3, true)]
		PulseWidthOut1 = 56,

		[Channel("Cycle Time OUT 2",		3, true)]
		PeriodOut1,

		[Channel("Duty Cycle OUT 2",		2, true)]
		DutyCycleOut1,

		[Channel("Degree OUT 2",			2, true)]
		DegreeOut1,

		[Channel("Count OUT 2",				true, ChannelVisibility.Hidden)]
		NumberOfEventsOut1,

		/// <summary>
		/// Adjustment1 = 62 = 48 + 14. NumberOfEventsOut1 ends at 60, so 61 is unused, and Flags1
		/// takes 63.
		/// </summary>
		[Channel("Adjustment 2",			2, true)]
		Adjustment1 = 62,

		[Channel("Flags 2",					true, ChannelVisibility.Hidden)]
		Flags1,

		/// <summary>
		/// Third block: 64 + 16 = 80, where the fourth block begins.
		/// </summary>
		[Channel("RPM 3",					true, ChannelVisibility.Hidden)]
		RPM2 = 64,

		[Channel("Pulse Width IN 3",		3, true)]
		PulseWidthIn2,

		[Channel("Cycle Time IN 3",			3, true)]
		PeriodIn2,

		[Channel("Duty Cycle IN 3",			2, true)]
		DutyCycleIn2,

		[Channel("Degree IN 3",				2, true)]
		DegreeIn2,

		/// <summary>
		/// 71 = 64 + 7, with 69 and 70 unused.
		/// </summary>
		[Channel("Count IN 3",				true, ChannelVisibility.Hidden)]
		NumberOfEventsIn2 = 71,

		[Channel("Pulse Width OUT 3",		3, true)]
		PulseWidthOut2 = 72,

		[Channel("Cycle Time OUT 3",		3, true)]
		PeriodOut2,

		[Channel("Duty Cycle OUT 3",		2, true)]
		DutyCycleOut2,

		[Channel("Degree OUT 3",			2, true)]
		DegreeOut2,

		[Channel("Count OUT 3",				true, ChannelVisibility.Hidden)]
		NumberOfEventsOut2,

		/// <summary>
		/// Adjustment2 = 78 = 64 + 14, and Flags2 follows at 79, which closes the third block.
		/// </summary>
		[Channel("Adjustment 3",			2, true)]
		Adjustment2 = 78,

		[Channel("Flags 3",					true, ChannelVisibility.Hidden)]
		Flags2,

		/// <summary>
		/// RPM3 = 80 = 32 + 16 × 3 starts the last timer block. Flags3 at 95 ends it, right before
		/// the explicit 96 of the VR group.
		/// </summary>
		[Channel("RPM 4",					true, ChannelVisibility.Hidden)]
		RPM3 = 80,

		[Channel("Pulse Width IN 4",		3, true)]
		PulseWidthIn3,

		[Channel("Cycle Time IN 4",			3, true)]
		PeriodIn3,

		[Channel("Duty Cycle IN 4",			2, true)]
		DutyCycleIn3,

		[Channel("Degree IN 4",				2, true)]
		DegreeIn3,

		/// <summary>
		/// 87 = 80 + 7, with 85 and 86 unused.
		/// </summary>
		[Channel("Count IN 4",				true, ChannelVisibility.Hidden)]
		NumberOfEventsIn3 = 87,

		[Channel("Pulse Width OUT 4",		3, true)]
		PulseWidthOut3 = 88,

		[Channel("Cycle Time OUT 4",		3, true)]
		PeriodOut3,

		[Channel("Duty Cycle OUT 4",		2, true)]
		DutyCycleOut3,

		[Channel("Degree OUT 4",			2, true)]
		DegreeOut3,

		[Channel("Count OUT 4",				true, ChannelVisibility.Hidden)]
		NumberOfEventsOut3,

		/// <summary>
		/// Adjustment3 = 94 = 80 + 14, and Flags3 takes 95 implicitly.
		/// </summary>
		[Channel("Adjustment 4",			2, true)]
		Adjustment3 = 94,

		[Channel("Flags 4",					true, ChannelVisibility.Hidden)]
		Flags3,



		//
		//	VR Channels
		//
		[Channel("VR Pulse Width",			3, true)]
		VrInTicks = 96,

		/// <summary>
		/// VrInRevPeriod is 97. The VR input group runs implicitly from 96 to 101, which leaves 102
		/// to 111 unused before EngineRunTime at 112.
		/// </summary>
		[Channel("VR Cycle Time",			3, true)]
		VrInRevPeriod,

		[Channel("VR RPM IN",				true, ChannelVisibility.Hidden)]
		VrInRPM,
		
		[Channel("VR Accel",				1, true)]
		VrPercentAccel,
		
		[Channel("VR Sync Loss",			true, ChannelVisibility.Hidden)]
		VrSyncLossCount,
		
		/// <summary>
		/// VrFlags is 101. The three breakouts whose names start with VrFlags begin at 0xF021.
		/// </summary>
		[Channel("VR Flags",				true, ChannelVisibility.Hidden)]
		VrFlags,






		//
		//	Other Inputs
		//
		[Channel("Engine Run Time",			3, true)]
		EngineRunTime = 112,

		/// <summary>
		/// EngineTemperature is 113 and GearFiltered is 114, which leaves 115 and 116 unused before
		/// TPSVolts.
		/// </summary>
		[Channel("Engine Temperature",		1, true)]
		EngineTemperature,

		[Channel("Gear (Filtered)",			true, ChannelVisibility.Hidden)]
		GearFiltered,



		//
		//	More Inputs
		//
		[Channel("TPS Voltage",				3, true)]
		TPSVolts = 117,

		/// <summary>
		/// TPSTicks is 118. Pressure takes 119 and SystemVoltage 120, which leaves 121 free before
		/// Integrator0.
		/// </summary>
		[Channel("TPS Tics",				true, ChannelVisibility.Hidden)]
		TPSTicks,

		[Channel("Pressure",				1, true)]
		Pressure,

		[Channel("System Voltage",			3, true)]
		SystemVoltage,



		//
		//	Autotune
		//
		[Channel("Auto Tune Integrator 1",	true, ChannelVisibility.Hidden)]
		Integrator0 = 122,

		/// <summary>
		/// Integrator1 is 123. The autotune pairs run 122 to 127 and end one below the explicit
		/// VrOutTicks (128), so an extra member here would duplicate 128.
		/// </summary>
		[Channel("Auto Tune Integrator 2",	true, ChannelVisibility.Hidden)]
		Integrator1,

		[Channel("Auto Tune Target AFR 1",	true, ChannelVisibility.Hidden)]
		TargetAFR0,

		[Channel("Auto Tune Target AFR 2",	true, ChannelVisibility.Hidden)]
		TargetAFR1,

		[Channel("Auto Tune Long Trim 1",	true, ChannelVisibility.Hidden)]
		LongTermTrim0,

		[Channel("Auto Tune Long Trim 2",	true, ChannelVisibility.Hidden)]
		LongTermTrim1,



		//
		//	More VR
		//
		[Channel("VR Out Tics",				true, ChannelVisibility.Hidden)]
		VrOutTicks = 128,

		[Channel("VR Out Cycle Time",		3, true)]
		VrOutRevPeriod,

		/// <summary>
		/// VrOutRPM is 130, which leaves 131 to 141 unused before AutoTuneFlags.
		/// </summary>
		[Channel("VR Out RPM",				true, ChannelVisibility.Hidden)]
		VrOutRPM,

		/// <summary>
		/// AutoTuneFlags is 142 and SystemFlags is 143. Their breakouts use the AutoTuneFlags and
		/// SysFlags name prefixes.
		/// </summary>
		[Channel("AutoTune Flags",			true, ChannelVisibility.Hidden)]
		AutoTuneFlags = 142,

		[Channel("System Flags",			true, ChannelVisibility.Hidden)]
		SystemFlags,



		//
		//	J1850
		//
		[Channel("J1850 RPM",				true, ChannelVisibility.Hidden)]
		J1850RPM = 160,

		/// <summary>
		/// J1850Speed is 161. The J1850 group counts up implicitly from 160 to J1850KnockRear at
		/// 176.
		/// </summary>
		[Channel("J1850 Speed",				1, true)]
		J1850Speed,

		[Channel("J1850 Engine Temperature",1, true)]
		J1850EngineTemperature,

		[Channel("J1850 Intake Air Temperature",1, true)]
		J1850IntakeAirTemperature,

		[Channel("J1850 Ignition Advance Front",1, true)]
		J1850IgnitionAdvanceFront,

		[Channel("J1850 Ignition Advance Rear",1, true)]
		J1850IgnitionAdvanceRear,

		[Channel("J1850 Battery Voltage",	1, true)]
		J1850BatteryVoltage,

		[Channel("J1850 Idle RPM",			true, ChannelVisibility.Hidden)]
		J1850IdleRPM,

		[Channel("J1850 Manifold Pressure",	true, ChannelVisibility.Hidden)]
		J1850ManifoldPressure,

		[Channel("J1850 TPS",				1, true)]
		J1850TPS,

		[Channel("J1850 IAC",				1, true)]
		J1850IAC,

		[Channel("J1850 Pulse Width Front",	2, true)]
		J1850PulseWidthFront,

		[Channel("J1850 Pulse Width Rear",	2, true)]
		J1850PulseWidthRear,

		[Channel("J1850 Accel Enrichment",	true, ChannelVisibility.Hidden)]
		J1850AccelEnrichment,

		[Channel("J1850 Decel Enleanment",	true, ChannelVisibility.Hidden)]
		J1850DecelEnleanment,

		[Channel("J1850 Knock Front",		true, ChannelVisibility.Hidden)]
		J1850KnockFront,

		/// <summary>
		/// J1850KnockRear is 176. IDs 177 to 191 are unused before DeviceClock at 192.
		/// </summary>
		[Channel("J1850 Knock Rear",		true, ChannelVisibility.Hidden)]
		J1850KnockRear,



		//
		//	Other Stuff
		//
		[Channel("Device Clock",			3, true)]
		DeviceClock = 192,

		[Channel("CPU Load",				true, ChannelVisibility.Hidden)]
		CPULoad,

		/// <summary>
		/// 195 skips 194, after CPULoad (193).
		/// </summary>
		[Channel("Number of Errors",		0, true)]
		NumberOfErrors = 195,



		//
		//	TPSR
		//
		[AlwaysSample]
		[Channel("TPS",						1, true)]
		TPS = 197,

		/// <summary>
		/// TPSRateOfChange is 198, right after TPS (197). TPS carries AlwaysSample, but J1850TPS
		/// (169) does not.
		/// </summary>
		[Channel("TPS Rate of Change",		1, true)]
		TPSRateOfChange,



		//
		//	Adjustments
		//
		FuelAdjustment0 = 208,

		/// <summary>
		/// Each of the adjustment IDs from 208 to 215 is explicit, so reordering these lines keeps
		/// every value. None of them carries either attribute.
		/// </summary>
		FuelAdjustment1 = 209,

		FuelAdjustment2 = 210,

		FuelAdjustment3 = 211,

		IgnitionAdjustment0 = 212,

		IgnitionAdjustment1 = 213,

		IgnitionAdjustment2 = 214,

		IgnitionAdjustment3 = 215,



		//
		//	WB2
		//
		[AlwaysSample]
		[Channel("WB AFR 1",				2, true)]
		WB2AFR0 = 224,

		/// <summary>
		/// WB2Lambda0 is 225. Each sensor takes AFR, Lambda and Flags in that order, so sensor 2 is
		/// 227 to 229, three above sensor 1.
		/// </summary>
		[AlwaysSample]
		[Channel("WB Lambda 1",				3, true)]
		WB2Lambda0,

		[Channel("WB2 Flags 1",				true, ChannelVisibility.Hidden)]
		WB2Flags0,

		[AlwaysSample]
		[Channel("WB AFR 2",				2, true)]
		WB2AFR1,

		[AlwaysSample]
		[Channel("WB Lambda 2",				3, true)]
		WB2Lambda1,

		[Channel("WB2 Flags 2",				true, ChannelVisibility.Hidden)]
		WB2Flags1,



		//
		//	O2
		//
		[Channel("O2 Flags 1",				true, ChannelVisibility.Hidden)]
		O2Flags0,

		/// <summary>
		/// O2Flags1 is 231. O2Flags0 has no explicit value and follows WB2Flags1 (229) at 230, so
		/// inserting into the WB2 group shifts O2Flags0 through O2Trim1 (230 to 237).
		/// </summary>
		[Channel("O2 Flags 2",				true, ChannelVisibility.Hidden)]
		O2Flags1,

		[Channel("O2 Volts 1",				true, ChannelVisibility.Hidden)]
		O2Volts0,

		[Channel("O2 Volts 2",				true, ChannelVisibility.Hidden)]
		O2Volts1,

		[Channel("O2 Temp Volts 1",			true, ChannelVisibility.Hidden)]
		O2TemperatureVolts0,

		[Channel("O2 Temp Volts 2",			true, ChannelVisibility.Hidden)]
		O2TemperatureVolts1,

		[Channel("O2 Trim 1",				true, ChannelVisibility.Hidden)]
		O2Trim0,

		[Channel("O2 Trim 2",				true, ChannelVisibility.Hidden)]
		O2Trim1,

		/// <summary>
		/// 239 skips 238 after O2Trim1 (237). O2OutVolts1 takes 240.
		/// </summary>
		[Channel("O2 Out Volts 1",			true, ChannelVisibility.Hidden)]
		O2OutVolts0 = 239,

		[Channel("O2 Out Volts 2",			true, ChannelVisibility.Hidden)]
		O2OutVolts1,



		//
		//	More Inputs
		//
		[Channel("Trim Pot Volts 1",		true, ChannelVisibility.Hidden)]
		TrimPotVolts0,

		/// <summary>
		/// TrimPotPercent0 is 242. TrimPotVolts0 follows O2OutVolts1 at 241, and the volts and
		/// percent pairs continue to 246, so all of them rest on the explicit 239.
		/// </summary>
		[Channel("Trim Pot 1 %",			0, true)]
		TrimPotPercent0,



		[Channel("Trim Pot Volts 2",		true, ChannelVisibility.Hidden)]
		TrimPotVolts1,

		[Channel("Trim Pot 2 %",			0, true)]
		TrimPotPercent1,



		[Channel("Trim Pot Volts 3",		true, ChannelVisibility.Hidden)]
		TrimPotVolts2,

		[Channel("Trim Pot 3 %",			0, true)]
		TrimPotPercent2,



		/// <summary>
		/// GlobalTrim is 247, the last regular entry that carries a Channel attribute.
		/// </summary>
		[Channel("Global Trim",				0, true)]
		GlobalTrim,

		/// <summary>
		/// NoTrimZone (248) and MultiMapPosition (249) have no Channel attribute.
		/// </summary>
		NoTrimZone,

		/// <summary>
		/// MultiMapPosition is 249, the highest regular ID. IDs 250 to 254 are unused below
		/// MaxChannelID.
		/// </summary>
		MultiMapPosition,



		//
		//	Constants
		//
		MaxChannelID = 255,

		
		//
		//	Flag breakouts
		//
		FlagsBreakoutStart = 0xf000,

		/// <summary>
		/// Breakouts follow in implicit order. Each timer channel has eight flags, so timer 1 is
		/// 0xF001 to 0xF008 and timer 4 ends at 0xF020. Reordering any entry changes every ID after
		/// it.
		/// </summary>
		[Channel("Channel 1 Enabled Flag", 0, true)]
		TmrFlags0Enabled,

		/// <summary>
		/// TmrFlags0TimedOut is 0xF002. Each breakout equals 0xF000 plus its position after
		/// FlagsBreakoutStart, counting from 1, and all of them use the Channel form with 0 and
		/// true.
		/// </summary>
		[Channel("Channel 1 Timed Out Flag", 0, true)]
		TmrFlags0TimedOut,

		[Channel("Channel 1 Mode Zero Flag", 0, true)]
		TmrFlags0ModeZero,

		[Channel("Channel 1 Limited Flag", 0, true)]
		TmrFlags0Limited,

		[Channel("Channel 1 Rev Extend Flag", 0, true)]
		TmrFlags0RevExtend,

		[Channel("Channel 1 Rev Limit Flag", 0, true)]
		TmrFlags0RevLimit,

		[Channel("Channel 1 Quick Shift Flag", 0, true)]
		TmrFlags0QuickShift,

		[Channel("Channel 1 Speed Limit Flag", 0, true)]
		TmrFlags0SpeedLimit,

		/// <summary>
		/// TmrFlags1Enabled is 0xF009, that is 0xF001 + 8 × 1. The timer channel with index n
		/// starts its flags at 0xF001 + 8n.
		/// </summary>
		[Channel("Channel 2 Enabled Flag", 0, true)]
		TmrFlags1Enabled,

		[Channel("Channel 2 Timed Out Flag", 0, true)]
		TmrFlags1TimedOut,

		[Channel("Channel 2 Mode Zero Flag", 0, true)]
		TmrFlags1ModeZero,

		[Channel("Channel 2 Limited Flag", 0, true)]
		TmrFlags1Limited,

		[Channel("Channel 2 Rev Extend Flag", 0, true)]
		TmrFlags1RevExtend,

		[Channel("Channel 2 Rev Limit Flag", 0, true)]
		TmrFlags1RevLimit,

		[Channel("Channel 2 Quick Shift Flag", 0, true)]
		TmrFlags1QuickShift,

		[Channel("Channel 2 Speed Limit Flag", 0, true)]
		TmrFlags1SpeedLimit,

		[Channel("Channel 3 Enabled Flag", 0, true)]
		TmrFlags2Enabled,

		[Channel("Channel 3 Timed Out Flag", 0, true)]
		TmrFlags2TimedOut,

		[Channel("Channel 3 Mode Zero Flag", 0, true)]
		TmrFlags2ModeZero,

		[Channel("Channel 3 Limited Flag", 0, true)]
		TmrFlags2Limited,

		[Channel("Channel 3 Rev Extend Flag", 0, true)]
		TmrFlags2RevExtend,

		[Channel("Channel 3 Rev Limit Flag", 0, true)]
		TmrFlags2RevLimit,

		[Channel("Channel 3 Quick Shift Flag", 0, true)]
		TmrFlags2QuickShift,

		[Channel("Channel 3 Speed Limit Flag", 0, true)]
		TmrFlags2SpeedLimit,

		/// <summary>
		/// TmrFlags3Enabled is 0xF019, that is 0xF001 + 8 × 3, and its last flag,
		/// TmrFlags3SpeedLimit, is 0xF020.
		/// </summary>
		[Channel("Channel 4 Enabled Flag", 0, true)]
		TmrFlags3Enabled,

		[Channel("Channel 4 Timed Out Flag", 0, true)]
		TmrFlags3TimedOut,

		[Channel("Channel 4 Mode Zero Flag", 0, true)]
		TmrFlags3ModeZero,

		[Channel("Channel 4 Limited Flag", 0, true)]
		TmrFlags3Limited,

		[Channel("Channel 4 Rev Extend Flag", 0, true)]
		TmrFlags3RevExtend,

		[Channel("Channel 4 Rev Limit Flag", 0, true)]
		TmrFlags3RevLimit,

		[Channel("Channel 4 Quick Shift Flag", 0, true)]
		TmrFlags3QuickShift,

		[Channel("Channel 4 Speed Limit Flag", 0, true)]
		TmrFlags3SpeedLimit,

		/// <summary>
		/// VR breakouts come after the 32 timer flags, starting at 0xF021.
		/// </summary>
		[Channel("VR Synced Flag", 0, true)]
		VrFlagsSynced,

		[Channel("VR Timed Out Flag", 0, true)]
		VrFlagsTimedOut,

		[Channel("VR Rev Extend Flag", 0, true)]
		VrFlagsRevExtend,

		/// <summary>
		/// AutoTuneFlagsHwSwitchState is 0xF024, right after the three VR breakouts (0xF021 to
		/// 0xF023). The eight autotune breakouts run to 0xF02B.
		/// </summary>
		[Channel("Autotune HW Switch State Flag", 0, true)]
		AutoTuneFlagsHwSwitchState,

		[Channel("Autotune Wait Switch Flag", 0, true)]
		AutoTuneFlagsWaitSwitch,

		[Channel("Autotune Wait Run Time Flag", 0, true)]
		AutoTuneFlagsWaitRunTime,

		[Channel("Autotune Wait Temp Flag", 0, true)]
		AutoTuneFlagsWaitTemp,

		[Channel("Autotune TPS Filter Flag", 0, true)]
		AutoTuneFlagsTpsFilter,

		[Channel("Autotune Closed Loop 0 Flag", 0, true)]
		AutoTuneFlagsClosedLoop0,

		[Channel("Autotune Closed Loop 1 Flag", 0, true)]
		AutoTuneFlagsClosedLoop1,

		[Channel("Autotune Ex Mode Active Flag", 0, true)]
		AutoTuneFlagsExModeActive,

		/// <summary>
		/// System flag breakouts belong to SystemFlags (143). Ten entries follow the eight AutoTune
		/// ones.
		/// </summary>
		[Channel("Sys Power 01 Flag", 0, true)]
		SysFlagsPower01,

		/// <summary>
		/// SysFlagsPower23 is 0xF02D. The ten system breakouts run from 0xF02C to 0xF035.
		/// </summary>
		[Channel("Sys Power 23 Flag", 0, true)]
		SysFlagsPower23,

		[Channel("Sys Engine Running Flag", 0, true)]
		SysFlagsEngineRunning,

		[Channel("Sys Edit Mode Flag", 0, true)]
		SysFlagsEditMode,

		[Channel("Sys Tables Active Flag", 0, true)]
		SysFlagsTablesActive,

		[Channel("Sys Rev Limit Flag", 0, true)]
		SysFlagsRevLimit,

		[Channel("Sys Rev Extend Flag", 0, true)]
		SysFlagsRevExtend,

		[Channel("Sys Auto Tune Flag", 0, true)]
		SysFlagsAutoTune,

		[Channel("Sys Launch Control Flag", 0, true)]
		SysFlagsLaunchControl,

		[Channel("Sys Speed Limit Flag", 0, true)]
		SysFlagsSpeedLimit,

		/// <summary>
		/// Six breakouts per WB2 sensor, first sensor 1 and then sensor 2.
		/// </summary>
		[Channel("WB2 1 Sensor Ready Flag", 0, true)]
		Wb2Flags0SensorReady,

		/// <summary>
		/// Wb2Flags0ButtonDown is 0xF037. Sensor 1 breakouts run from 0xF036 to 0xF03B.
		/// </summary>
		[Channel("WB2 1 Button Down Flag", 0, true)]
		Wb2Flags0ButtonDown,

		[Channel("WB2 1 Go No Go Flag", 0, true)]
		Wb2Flags0GoNoGo,

		[Channel("WB2 1 O2 Out Connect Flag", 0, true)]
		Wb2Flags0O2OutConnect,

		[Channel("WB2 1 O2 Out High Flag", 0, true)]
		Wb2Flags0O2OutHigh,

		[Channel("WB2 1 Go No Go In Progress Flag", 0, true)]
		Wb2Flags0GoNoGoInProgress,

		/// <summary>
		/// Wb2Flags1SensorReady is 0xF03C, which is 0xF036 + 6, so each sensor 2 breakout is six
		/// above its sensor 1 match.
		/// </summary>
		[Channel("WB2 2 Sensor Ready Flag", 0, true)]
		Wb2Flags1SensorReady,

		[Channel("WB2 2 Button Down Flag", 0, true)]
		Wb2Flags1ButtonDown,

		[Channel("WB2 2 Go No Go Flag", 0, true)]
		Wb2Flags1GoNoGo,

		[Channel("WB2 2 O2 Out Connect Flag", 0, true)]
		Wb2Flags1O2OutConnect,

		[Channel("WB2 2 O2 Out High Flag", 0, true)]
		Wb2Flags1O2OutHigh,

		[Channel("WB2 2 Go No Go In Progress Flag", 0, true)]
		Wb2Flags1GoNoGoInProgress,

		/// <summary>
		/// Three breakouts per O2 sensor. This is the last value. Appending here leaves the earlier
		/// breakout IDs unchanged.
		/// </summary>
		[Channel("O2 1 Sensor Ready Flag", 0, true)]
		O2Flags0SensorRdy,

		/// <summary>
		/// O2Flags0RlFlag is 0xF043. The O2 breakouts run from 0xF042 to 0xF047.
		/// </summary>
		[Channel("O2 1 Sensor RL Flag", 0, true)]
		O2Flags0RlFlag,

		[Channel("O2 1 Output Flag", 0, true)]
		O2Flags0Output,

		[Channel("O2 2 Sensor Ready Flag", 0, true)]
		O2Flags1SensorRdy,

		[Channel("O2 2 Sensor RL Flag", 0, true)]
		O2Flags1RlFlag,

		/// <summary>
		/// 0xF047 is the largest value in the enum.
		/// </summary>
		[Channel("O2 2 Output Flag", 0, true)]
		O2Flags1Output,
	}
}
