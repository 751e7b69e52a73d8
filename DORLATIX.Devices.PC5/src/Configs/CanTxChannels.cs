/*
 * Names individual entries of a flag array kept by the ConfigurationFlagGroupArrayU32 base, with
 * one boolean property per fixed index. Every getter calls GetFlag and every setter calls SetFlag
 * with the same literal index. The class declares no fields, so all state lives in the base
 * storage and a write through a property is visible through any other access to that index.
 * Indices run from 1 to 249 with gaps, in runs: inputs and analog values, four 16-wide blocks from
 * 32 to 95, VR, engine, J1850, system and oxygen-sensor entries.
 */
using System.ComponentModel;
using System.Drawing.Design;

using DORLATIX.Design;
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs
{
    /// <summary>
    /// Attaches BlankExpandableObjectConverter as the type converter, so a component-model consumer
    /// that asks TypeDescriptor for this type's converter gets that class instead of the default
    /// one.
    /// </summary>
    [TypeConverter(typeof(BlankExpandableObjectConverter))]
    public sealed class CanTxChannels : ConfigurationFlagGroupArrayU32
    {
        /// <summary>
        /// Passes 256 to the base constructor; every index used by the properties below, up to 249,
        /// stays under that value, so a new property at 256 or above would leave that range.
        /// </summary>
        public CanTxChannels()
            : base(256)
        { }

        /// <summary>
        /// Forwards a byte straight to the base constructor, so the argument is limited to 0
        /// through 255 by its type; unlike the parameterless form it does not pass 256.
        /// </summary>
        public CanTxChannels(byte value)
            : base(value)
        { }

        /// <summary>
        /// Index 0 has no property here, so the digital input entries start at 1; DigitalInput0
        /// through DigitalInput3 occupy 1 to 4 in order.
        /// </summary>
        public bool DigitalInput0
        {
            get { return GetFlag(1); }
            set { SetFlag(1, value); }
        }

        public bool DigitalInput1
        {
            get { return GetFlag(2); }
            set { SetFlag(2, value); }
        }

        public bool DigitalInput2
        {
            get { return GetFlag(3); }
            set { SetFlag(3, value); }
        }

        public bool DigitalInput3
        {
            get { return GetFlag(4); }
            set { SetFlag(4, value); }
        }

        /// <summary>
        /// Index 5 sits between the digital input run and the count run and is the only single
        /// entry among indices 0 to 9.
        /// </summary>
        public bool DistanceTraveled
        {
            get { return GetFlag(5); }
            set { SetFlag(5, value); }
        }

        /// <summary>
        /// Each count sits five above its input: input n is at n + 1 and its count at n + 6, for
        /// example DigitalInputCount2 at 8 against DigitalInput2 at 3.
        /// </summary>
        public bool DigitalInputCount0
        {
            get { return GetFlag(6); }
            set { SetFlag(6, value); }
        }

        public bool DigitalInputCount1
        {
            get { return GetFlag(7); }
            set { SetFlag(7, value); }
        }

        public bool DigitalInputCount2
        {
            get { return GetFlag(8); }
            set { SetFlag(8, value); }
        }

        public bool DigitalInputCount3
        {
            get { return GetFlag(9); }
            set { SetFlag(9, value); }
        }

        /// <summary>
        /// Indices 10 and 11 have no property, so SpeedTicks at 12 starts the next run after a gap
        /// of two.
        /// </summary>
        public bool SpeedTicks
        {
            get { return GetFlag(12); }
            set { SetFlag(12, value); }
        }

        /// <summary>
        /// Analog ticks and volts form two parallel runs of five, ticks for input n at 13 + n and
        /// volts at 18 + n, so each volts index is five above its ticks index, as in AnalogTicks2
        /// at 15 and AnalogVolts2 at 20.
        /// </summary>
        public bool AnalogTicks0
        {
            get { return GetFlag(13); }
            set { SetFlag(13, value); }
        }

        public bool AnalogTicks1
        {
            get { return GetFlag(14); }
            set { SetFlag(14, value); }
        }

        public bool AnalogTicks2
        {
            get { return GetFlag(15); }
            set { SetFlag(15, value); }
        }

        public bool AnalogTicks3
        {
            get { return GetFlag(16); }
            set { SetFlag(16, value); }
        }

        public bool AnalogTicks4
        {
            get { return GetFlag(17); }
            set { SetFlag(17, value); }
        }

        public bool AnalogVolts0
        {
            get { return GetFlag(18); }
            set { SetFlag(18, value); }
        }

        public bool AnalogVolts1
        {
            get { return GetFlag(19); }
            set { SetFlag(19, value); }
        }

        public bool AnalogVolts2
        {
            get { return GetFlag(20); }
            set { SetFlag(20, value); }
        }

        public bool AnalogVolts3
        {
            get { return GetFlag(21); }
            set { SetFlag(21, value); }
        }

        /// <summary>
        /// AnalogVolts4 at 22 ends the analog input runs; the next index, 23, opens the analog
        /// output entries.
        /// </summary>
        public bool AnalogVolts4
        {
            get { return GetFlag(22); }
            set { SetFlag(22, value); }
        }

        /// <summary>
        /// Analog outputs use the same ticks-then-volts order as the inputs but with two entries
        /// each: ticks at 23 and 24, volts at 25 and 26, so volts sit two above ticks.
        /// </summary>
        public bool AnalogOutTicks0
        {
            get { return GetFlag(23); }
            set { SetFlag(23, value); }
        }

        public bool AnalogOutTicks1
        {
            get { return GetFlag(24); }
            set { SetFlag(24, value); }
        }

        public bool AnalogOutVolts0
        {
            get { return GetFlag(25); }
            set { SetFlag(25, value); }
        }

        public bool AnalogOutVolts1
        {
            get { return GetFlag(26); }
            set { SetFlag(26, value); }
        }

        /// <summary>
        /// The new modifier hides an inherited member named MapPosition; code that reaches this
        /// object through a base-class reference binds to the inherited member, not to this
        /// property at index 27.
        /// </summary>
        public new bool MapPosition
        {
            get { return GetFlag(27); }
            set { SetFlag(27, value); }
        }

        /// <summary>
        /// Indices 28 to 31 hold the last four single entries before the repeating blocks; Gear at
        /// 31 is the last index below 32.
        /// </summary>
        public bool EngineRPM
        {
            get { return GetFlag(28); }
            set { SetFlag(28, value); }

        }
        public bool Speed
        {
            get { return GetFlag(29); }
            set { SetFlag(29, value); }
        }
        public bool GearRatio
        {
            get { return GetFlag(30); }
            set { SetFlag(30, value); }
        }
        public bool Gear
        {
            get { return GetFlag(31); }
            set { SetFlag(31, value); }
        }

        /// <summary>
        /// Indices 32 to 95 are four blocks of 16 with one shared internal layout, one block per
        /// numeric suffix; a block starts at 32 + 16 × n, so RPM0 is 32, RPM1 48, RPM2 64 and RPM3
        /// 80.
        /// </summary>
        public bool RPM0
        {
            get { return GetFlag(32); }
            set { SetFlag(32, value); }
        }

        /// <summary>
        /// Offsets 1 through 7 within a block hold the input-side entries in a fixed order, so
        /// PulseWidthIn0 at 33 is the block start 32 plus 1 and NumberOfEventsIn0 at 39 is 32 plus
        /// 7.
        /// </summary>
        public bool PulseWidthIn0
        {
            get { return GetFlag(33); }
            set { SetFlag(33, value); }
        }

        public bool PeriodIn0
        {
            get { return GetFlag(34); }
            set { SetFlag(34, value); }
        }

        public bool DutyCycleIn0
        {
            get { return GetFlag(35); }
            set { SetFlag(35, value); }
        }

        public bool DegreeIn0
        {
            get { return GetFlag(36); }
            set { SetFlag(36, value); }
        }

        public bool PercentAccel0
        {
            get { return GetFlag(37); }
            set { SetFlag(37, value); }
        }

        public bool FilteredInputCount0
        {
            get { return GetFlag(38); }
            set { SetFlag(38, value); }
        }

        public bool NumberOfEventsIn0
        {
            get { return GetFlag(39); }
            set { SetFlag(39, value); }
        }

        /// <summary>
        /// Output entries take offsets 8 to 12 in the same order as their input counterparts, minus
        /// percent accel and filtered count; PulseWidthOut0 at 40 is seven above PulseWidthIn0 at
        /// 33.
        /// </summary>
        public bool PulseWidthOut0
        {
            get { return GetFlag(40); }
            set { SetFlag(40, value); }
        }

        public bool PeriodOut0
        {
            get { return GetFlag(41); }
            set { SetFlag(41, value); }
        }

        public bool DutyCycleOut0
        {
            get { return GetFlag(42); }
            set { SetFlag(42, value); }
        }

        public bool DegreeOut0
        {
            get { return GetFlag(43); }
            set { SetFlag(43, value); }
        }

        public bool NumberOfEventsOut0
        {
            get { return GetFlag(44); }
            set { SetFlag(44, value); }
        }

        /// <summary>
        /// Offset 13 of each block has no property, which is why the index jumps from 44 to 46;
        /// Adjustment sits at offset 14 and Flags at offset 15, closing the block.
        /// </summary>
        public bool Adjustment0
        {
            get { return GetFlag(46); }
            set { SetFlag(46, value); }
        }

        public bool Flags0
        {
            get { return GetFlag(47); }
            set { SetFlag(47, value); }
        }

        /// <summary>
        /// Second block, starting at 48; each index here equals its first-block counterpart plus
        /// 16, for example DegreeIn1 at 52 against DegreeIn0 at 36.
        /// </summary>
        public bool RPM1
        {
            get { return GetFlag(48); }
            set { SetFlag(48, value); }
        }

        public bool PulseWidthIn1
        {
            get { return GetFlag(49); }
            set { SetFlag(49, value); }
        }

        public bool PeriodIn1
        {
            get { return GetFlag(50); }
            set { SetFlag(50, value); }
        }

        public bool DutyCycleIn1
        {
            get { return GetFlag(51); }
            set { SetFlag(51, value); }
        }

        public bool DegreeIn1
        {
            get { return GetFlag(52); }
            set { SetFlag(52, value); }
        }

        public bool PercentAccel1
        {
            get { return GetFlag(53); }
            set { SetFlag(53, value); }
        }

        public bool FilteredInputCount1
        {
            get { return GetFlag(54); }
            set { SetFlag(54, value); }
        }

        public bool NumberOfEventsIn1
        {
            get { return GetFlag(55); }
            set { SetFlag(55, value); }
        }

        public bool PulseWidthOut1
        {
            get { return GetFlag(56); }
            set { SetFlag(56, value); }
        }

        public bool PeriodOut1
        {
            get { return GetFlag(57); }
            set { SetFlag(57, value); }
        }

        public bool DutyCycleOut1
        {
            get { return GetFlag(58); }
            set { SetFlag(58, value); }
        }

        public bool DegreeOut1
        {
            get { return GetFlag(59); }
            set { SetFlag(59, value); }
        }

        public bool NumberOfEventsOut1
        {
            get { return GetFlag(60); }
            set { SetFlag(60, value); }
        }

        /// <summary>
        /// Index 61, offset 13 of the second block, is skipped just as 45 is in the first;
        /// Adjustment1 at 62 and Flags1 at 63 end the block.
        /// </summary>
        public bool Adjustment1
        {
            get { return GetFlag(62); }
            set { SetFlag(62, value); }
        }

        public bool Flags1
        {
            get { return GetFlag(63); }
            set { SetFlag(63, value); }
        }

        /// <summary>
        /// Third block, starting at 64 = 32 + 16 × 2; PercentAccel2 at 69 is the block start plus
        /// 5, matching PercentAccel0 at 37 = 32 + 5.
        /// </summary>
        public bool RPM2
        {
            get { return GetFlag(64); }
            set { SetFlag(64, value); }
        }

        public bool PulseWidthIn2
        {
            get { return GetFlag(65); }
            set { SetFlag(65, value); }
        }

        public bool PeriodIn2
        {
            get { return GetFlag(66); }
            set { SetFlag(66, value); }
        }

        public bool DutyCycleIn2
        {
            get { return GetFlag(67); }
            set { SetFlag(67, value); }
        }

        public bool DegreeIn2
        {
            get { return GetFlag(68); }
            set { SetFlag(68, value); }
        }

        public bool PercentAccel2
        {
            get { return GetFlag(69); }
            set { SetFlag(69, value); }
        }

        public bool FilteredInputCount2
        {
            get { return GetFlag(70); }
            set { SetFlag(70, value); }
        }

        public bool NumberOfEventsIn2
        {
            get { return GetFlag(71); }
            set { SetFlag(71, value); }
        }

        public bool PulseWidthOut2
        {
            get { return GetFlag(72); }
            set { SetFlag(72, value); }
        }

        public bool PeriodOut2
        {
            get { return GetFlag(73); }
            set { SetFlag(73, value); }
        }

        public bool DutyCycleOut2
        {
            get { return GetFlag(74); }
            set { SetFlag(74, value); }
        }

        public bool DegreeOut2
        {
            get { return GetFlag(75); }
            set { SetFlag(75, value); }
        }

        public bool NumberOfEventsOut2
        {
            get { return GetFlag(76); }
            set { SetFlag(76, value); }
        }

        /// <summary>
        /// Index 77 is the gap in the third block, so Adjustment2 lands at 78 = 64 + 14.
        /// </summary>
        public bool Adjustment2
        {
            get { return GetFlag(78); }
            set { SetFlag(78, value); }
        }

        public bool Flags2
        {
            get { return GetFlag(79); }
            set { SetFlag(79, value); }
        }

        /// <summary>
        /// Fourth and last block, 80 to 95; FilteredInputCount3 at 86 is 80 + 6, index 93 is its
        /// gap, and Flags3 at 95 = 80 + 15 is the final index of the block range.
        /// </summary>
        public bool RPM3
        {
            get { return GetFlag(80); }
            set { SetFlag(80, value); }
        }

        public bool PulseWidthIn3
        {
            get { return GetFlag(81); }
            set { SetFlag(81, value); }
        }

        public bool PeriodIn3
        {
            get { return GetFlag(82); }
            set { SetFlag(82, value); }
        }

        public bool DutyCycleIn3
        {
            get { return GetFlag(83); }
            set { SetFlag(83, value); }
        }

        public bool DegreeIn3
        {
            get { return GetFlag(84); }
            set { SetFlag(84, value); }
        }

        public bool PercentAccel3
        {
            get { return GetFlag(85); }
            set { SetFlag(85, value); }
        }

        public bool FilteredInputCount3
        {
            get { return GetFlag(86); }
            set { SetFlag(86, value); }
        }

        public bool NumberOfEventsIn3
        {
            get { return GetFlag(87); }
            set { SetFlag(87, value); }
        }

        public bool PulseWidthOut3
        {
            get { return GetFlag(88); }
            set { SetFlag(88, value); }
        }

        public bool PeriodOut3
        {
            get { return GetFlag(89); }
            set { SetFlag(89, value); }
        }

        public bool DutyCycleOut3
        {
            get { return GetFlag(90); }
            set { SetFlag(90, value); }
        }

        public bool DegreeOut3
        {
            get { return GetFlag(91); }
            set { SetFlag(91, value); }
        }

        public bool NumberOfEventsOut3
        {
            get { return GetFlag(92); }
            set { SetFlag(92, value); }
        }

        public bool Adjustment3
        {
            get { return GetFlag(94); }
            set { SetFlag(94, value); }
        }

        public bool Flags3
        {
            get { return GetFlag(95); }
            set { SetFlag(95, value); }
        }

        /// <summary>
        /// The VR input entries run without gaps from 96 to 102, right after the last block; no
        /// property addresses 103 to 111.
        /// </summary>
        public bool VrInTicks
        {
            get { return GetFlag(96); }
            set { SetFlag(96, value); }
        }

        public bool VrInRevPeriod
        {
            get { return GetFlag(97); }
            set { SetFlag(97, value); }
        }

        public bool VrInRPM
        {
            get { return GetFlag(98); }
            set { SetFlag(98, value); }
        }

        public bool VrPercentAccel
        {
            get { return GetFlag(99); }
            set { SetFlag(99, value); }
        }

        public bool VrSyncLossCount
        {
            get { return GetFlag(100); }
            set { SetFlag(100, value); }
        }

        public bool VrFlags
        {
            get { return GetFlag(101); }
            set { SetFlag(101, value); }
        }

        public bool VrInRevCount
        {
            get { return GetFlag(102); }
            set { SetFlag(102, value); }
        }

        /// <summary>
        /// Engine run time, temperature and filtered gear take 112 to 114, and 115 and 116 are
        /// skipped before the TPS entries; GearFiltered at 114 is a separate index from Gear at 31.
        /// </summary>
        public bool EngineRunTime
        {
            get { return GetFlag(112); }
            set { SetFlag(112, value); }
        }

        public bool EngineTemperature
        {
            get { return GetFlag(113); }
            set { SetFlag(113, value); }
        }

        public bool GearFiltered
        {
            get { return GetFlag(114); }
            set { SetFlag(114, value); }
        }

        /// <summary>
        /// TPSVolts and TPSTicks at 117 and 118 are different indices from TPS at 197 and
        /// TPSRateOfChange at 198 further down.
        /// </summary>
        public bool TPSVolts
        {
            get { return GetFlag(117); }
            set { SetFlag(117, value); }
        }

        public bool TPSTicks
        {
            get { return GetFlag(118); }
            set { SetFlag(118, value); }
        }

        public bool Pressure
        {
            get { return GetFlag(119); }
            set { SetFlag(119, value); }
        }

        public bool SystemVoltage
        {
            get { return GetFlag(120); }
            set { SetFlag(120, value); }
        }

        public bool BarometricPressure
        {
            get { return GetFlag(121); }
            set { SetFlag(121, value); }
        }

        /// <summary>
        /// Integrator, TargetAFR and LongTermTrim each come as an adjacent pair, suffix 0 on the
        /// even index and suffix 1 on the next odd one, filling 122 to 127.
        /// </summary>
        public bool Integrator0
        {
            get { return GetFlag(122); }
            set { SetFlag(122, value); }
        }

        public bool Integrator1
        {
            get { return GetFlag(123); }
            set { SetFlag(123, value); }
        }

        public bool TargetAFR0
        {
            get { return GetFlag(124); }
            set { SetFlag(124, value); }
        }

        public bool TargetAFR1
        {
            get { return GetFlag(125); }
            set { SetFlag(125, value); }
        }

        public bool LongTermTrim0
        {
            get { return GetFlag(126); }
            set { SetFlag(126, value); }
        }

        public bool LongTermTrim1
        {
            get { return GetFlag(127); }
            set { SetFlag(127, value); }
        }

        /// <summary>
        /// VR output entries at 128 to 130 sit exactly 32 above the VR input entries of the same
        /// names, for example VrOutRPM at 130 against VrInRPM at 98; the output side has only these
        /// three.
        /// </summary>
        public bool VrOutTicks
        {
            get { return GetFlag(128); }
            set { SetFlag(128, value); }
        }

        public bool VrOutRevPeriod
        {
            get { return GetFlag(129); }
            set { SetFlag(129, value); }
        }

        public bool VrOutRPM
        {
            get { return GetFlag(130); }
            set { SetFlag(130, value); }
        }

        /// <summary>
        /// Indices 131 to 141 have no property; AutoTuneFlags at 142 and SystemFlags at 143 come
        /// before another gap that runs through 159.
        /// </summary>
        public bool AutoTuneFlags
        {
            get { return GetFlag(142); }
            set { SetFlag(142, value); }
        }

        public bool SystemFlags
        {
            get { return GetFlag(143); }
            set { SetFlag(143, value); }
        }

        /// <summary>
        /// The J1850 entries form one unbroken run of 17 indices, 160 to 176.
        /// </summary>
        public bool J1850RPM
        {
            get { return GetFlag(160); }
            set { SetFlag(160, value); }
        }

        public bool J1850Speed
        {
            get { return GetFlag(161); }
            set { SetFlag(161, value); }
        }

        public bool J1850EngineTemperature
        {
            get { return GetFlag(162); }
            set { SetFlag(162, value); }
        }

        public bool J1850IntakeAirTemperature
        {
            get { return GetFlag(163); }
            set { SetFlag(163, value); }
        }

        /// <summary>
        /// Front and rear values are adjacent within the run, front first: ignition advance at 164
        /// and 165, pulse width at 171 and 172, knock at 175 and 176.
        /// </summary>
        public bool J1850IgnitionAdvanceFront
        {
            get { return GetFlag(164); }
            set { SetFlag(164, value); }
        }

        public bool J1850IgnitionAdvanceRear
        {
            get { return GetFlag(165); }
            set { SetFlag(165, value); }
        }

        public bool J1850BatteryVoltage
        {
            get { return GetFlag(166); }
            set { SetFlag(166, value); }
        }

        public bool J1850IdleRPM
        {
            get { return GetFlag(167); }
            set { SetFlag(167, value); }
        }

        public bool J1850ManifoldPressure
        {
            get { return GetFlag(168); }
            set { SetFlag(168, value); }
        }

        public bool J1850TPS
        {
            get { return GetFlag(169); }
            set { SetFlag(169, value); }
        }

        public bool J1850IAC
        {
            get { return GetFlag(170); }
            set { SetFlag(170, value); }
        }

        public bool J1850PulseWidthFront
        {
            get { return GetFlag(171); }
            set { SetFlag(171, value); }
        }

        public bool J1850PulseWidthRear
        {
            get { return GetFlag(172); }
            set { SetFlag(172, value); }
        }

        public bool J1850AccelEnrichment
        {
            get { return GetFlag(173); }
            set { SetFlag(173, value); }
        }

        public bool J1850DecelEnleanment
        {
            get { return GetFlag(174); }
            set { SetFlag(174, value); }
        }

        public bool J1850KnockFront
        {
            get { return GetFlag(175); }
            set { SetFlag(175, value); }
        }

        public bool J1850KnockRear
        {
            get { return GetFlag(176); }
            set { SetFlag(176, value); }
        }

        /// <summary>
        /// Indices 177 to 191 are skipped; DeviceClock, CPULoad and NumberOfErrors take 192 to 194,
        /// then 195 and 196 are skipped before TPS.
        /// </summary>
        public bool DeviceClock
        {
            get { return GetFlag(192); }
            set { SetFlag(192, value); }
        }

        public bool CPULoad
        {
            get { return GetFlag(193); }
            set { SetFlag(193, value); }
        }

        public bool NumberOfErrors
        {
            get { return GetFlag(194); }
            set { SetFlag(194, value); }
        }

        /// <summary>
        /// TPS and TPSRateOfChange at 197 and 198 are the last entries before the sensor run at
        /// 224; nothing addresses 199 to 223.
        /// </summary>
        public bool TPS
        {
            get { return GetFlag(197); }
            set { SetFlag(197, value); }
        }

        public bool TPSRateOfChange
        {
            get { return GetFlag(198); }
            set { SetFlag(198, value); }
        }

        /// <summary>
        /// Wideband entries come in triples of AFR, Lambda and Flags, with sensor 1 exactly three
        /// above sensor 0: WB2AFR1 at 227 against WB2AFR0 at 224.
        /// </summary>
        public bool WB2AFR0
        {
            get { return GetFlag(224); }
            set { SetFlag(224, value); }
        }

        public bool WB2Lambda0
        {
            get { return GetFlag(225); }
            set { SetFlag(225, value); }
        }

        public bool WB2Flags0
        {
            get { return GetFlag(226); }
            set { SetFlag(226, value); }
        }

        public bool WB2AFR1
        {
            get { return GetFlag(227); }
            set { SetFlag(227, value); }
        }

        public bool WB2Lambda1
        {
            get { return GetFlag(228); }
            set { SetFlag(228, value); }
        }

        public bool WB2Flags1
        {
            get { return GetFlag(229); }
            set { SetFlag(229, value); }
        }

        /// <summary>
        /// From 230 to 237 the oxygen-sensor entries alternate by suffix, 0 on even and 1 on odd
        /// indices, in pairs of flags, volts, temperature volts and trim.
        /// </summary>
        public bool O2Flags0
        {
            get { return GetFlag(230); }
            set { SetFlag(230, value); }
        }

        public bool O2Flags1
        {
            get { return GetFlag(231); }
            set { SetFlag(231, value); }
        }

        public bool O2Volts0
        {
            get { return GetFlag(232); }
            set { SetFlag(232, value); }
        }

        public bool O2Volts1
        {
            get { return GetFlag(233); }
            set { SetFlag(233, value); }
        }

        public bool O2TemperatureVolts0
        {
            get { return GetFlag(234); }
            set { SetFlag(234, value); }
        }

        public bool O2TemperatureVolts1
        {
            get { return GetFlag(235); }
            set { SetFlag(235, value); }
        }

        public bool O2Trim0
        {
            get { return GetFlag(236); }
            set { SetFlag(236, value); }
        }

        public bool O2Trim1
        {
            get { return GetFlag(237); }
            set { SetFlag(237, value); }
        }

        /// <summary>
        /// Index 238 is skipped, which shifts the alternation: O2OutVolts0 and O2OutVolts1 sit at
        /// 239 and 240, so here suffix 0 lands on an odd index.
        /// </summary>
        public bool O2OutVolts0
        {
            get { return GetFlag(239); }
            set { SetFlag(239, value); }
        }

        public bool O2OutVolts1
        {
            get { return GetFlag(240); }
            set { SetFlag(240, value); }
        }

        /// <summary>
        /// Trim pot entries interleave volts and percent per pot, so pot n has volts at 241 + 2n
        /// and percent at 242 + 2n; TrimPotVolts2 is 241 + 4 = 245.
        /// </summary>
        public bool TrimPotVolts0
        {
            get { return GetFlag(241); }
            set { SetFlag(241, value); }
        }

        public bool TrimPotPercent0
        {
            get { return GetFlag(242); }
            set { SetFlag(242, value); }
        }

        public bool TrimPotVolts1
        {
            get { return GetFlag(243); }
            set { SetFlag(243, value); }
        }

        public bool TrimPotPercent1
        {
            get { return GetFlag(244); }
            set { SetFlag(244, value); }
        }

        public bool TrimPotVolts2
        {
            get { return GetFlag(245); }
            set { SetFlag(245, value); }
        }

        public bool TrimPotPercent2
        {
            get { return GetFlag(246); }
            set { SetFlag(246, value); }
        }

        /// <summary>
        /// GlobalTrim, NoTrimZone and MultiMapPosition take 247 to 249, the highest indices in the
        /// class, and 250 to 255 have no property; MultiMapPosition at 249 is distinct from
        /// MapPosition at 27.
        /// </summary>
        public bool GlobalTrim
        {
            get { return GetFlag(247); }
            set { SetFlag(247, value); }
        }

        public bool NoTrimZone
        {
            get { return GetFlag(248); }
            set { SetFlag(248, value); }
        }

        public bool MultiMapPosition
        {
            get { return GetFlag(249); }
            set { SetFlag(249, value); }
        }
    }
}
