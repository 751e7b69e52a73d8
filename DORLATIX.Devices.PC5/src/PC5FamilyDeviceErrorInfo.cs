/*
 * Turns raw 32-bit error codes from a PC5-family device into readable, localized text, and holds
 * the display data for that device's error list. The instance side is a plain container: four
 * properties hidden from property grids, plus an Errors array that a grid shows through a custom
 * type converter under an "Errors" category. The two static methods work independently of any
 * instance and of each other. GetSeverity reads only the top two bits of a code, while
 * GetDescription compares the whole code against a fixed table of category and detail pairs. Every
 * value in that table is below 0x40000000, so a code carrying severity bits gets a severity from
 * the first method but an empty description from the second unless those bits are cleared first.
 */
namespace DORLATIX.Devices.PC5
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using DORLATIX.Localization;

	/// <summary>
	/// The class declares no constructor and no validation, so all five properties start as null
	/// until a caller assigns them. Neither static method reads or writes any of these properties.
	/// </summary>
	public class PC5FamilyDeviceErrorInfo
	{
		/// <summary>
		/// Browsable(false) keeps this value out of property-grid style editors while leaving it
		/// fully readable and writable from code. This property is unrelated to the DisplayName
		/// attribute applied to Errors below, which sets the caption the grid shows for that
		/// property.
		/// </summary>
		[Browsable(false)]
		public string DisplayName { get; set; }

		/// <summary>
		/// Also hidden from property grids. The class sets no length or format limit on the
		/// abbreviation, so any string, including null, is accepted.
		/// </summary>
		[Browsable(false)]
		public string DisplayAbbr { get; set; }

		/// <summary>
		/// Hidden from property grids. This instance text is not filled from the static
		/// GetDescription method; nothing in the class links the two, so a caller that wants them
		/// to match must copy the result in itself.
		/// </summary>
		[Browsable(false)]
		public string Description { get; set; }

		/// <summary>
		/// A System.Drawing.Image hidden from property grids. The class never disposes it and does
		/// not implement IDisposable, so the image's lifetime stays with the code that assigns it.
		/// </summary>
		[Browsable(false)]
		public Image Image { get; set; }

		/// <summary>
		/// Errors is the only property a grid will show, captioned "Device Errors" and grouped
		/// under "Errors". The listed type converter controls how the array is presented. The
		/// setter does not guard against null or empty arrays, so whatever is assigned is stored as
		/// is.
		/// </summary>
		[DisplayName("Device Errors")]
		[Category("Errors")]
		[Description("The current device errors.")]
		[TypeConverter(typeof(DeviceErrorArrayTypeConverter))]
	    public ErrorEntry[] Errors { get; set; }

	    /// <summary>
	    /// Maps a code's top two bits to one of four localized labels. For example, 0x40000012
	    /// masks to 0x40000000 and gives the "Medium" text, and 0xC0000001 masks to 0xC0000000 and
	    /// gives "Fatal". The low bits never affect the result, so any two codes that differ only
	    /// below bit 30 share a severity.
	    /// </summary>
	    public static string GetSeverity(UInt32 errorCode)
		{
			// This start value is never returned, because the mask below can only yield the four
			// values the switch lists. It stays only as a definite assignment before the switch.
			string errorString = "";
            // ANDing with 0xC0000000 keeps bits 31 and 30 and clears all the others. For example,
            // 0x80000012 becomes 0x80000000. The result is always one of 0x00000000, 0x40000000,
            // 0x80000000 or 0xC0000000.
            UInt32 errorType = errorCode & 0xC0000000;

			// Each of the four possible masked values has its own case, so every input reaches
			// exactly one assignment. No default branch is needed.
			switch (errorType)
			{
				// Both severity bits clear. This case also catches bare table codes such as
				// 0x000012, so passing a description code with no severity bits reports "Low".
				case 0x00000000:
					errorString = Extensions.Localize("Low", true);
					break;
				// Only bit 30 set. For example, 0x40000003 lands here.
				case 0x40000000:
					errorString = Extensions.Localize("Medium", true);
					break;
				// Only bit 31 set. For example, 0x80000098 lands here.
				case 0x80000000:
					errorString = Extensions.Localize("High", true);
					break;
				// Both top bits set, the highest of the four levels. For example, 0xC00008FF lands
				// here.
				case 0xC0000000:
					errorString = Extensions.Localize("Fatal", true);
					break;
			}
			// The label comes from a fresh Localize call each time. This method stores no result,
			// so repeated calls repeat the lookup.
			return errorString;
		}

		/// <summary>
		/// Looks up a code in a fixed table. Each match builds "category - detail", localizing the
		/// two halves separately and joining them with an unlocalized " - ". For example, 0x000012
		/// gives the localized "Device Configuration" followed by " - " and the localized "Invalid
		/// Dual Slope Threshold". Codes absent from the table, including 0x000000, 0x000099,
		/// 0x00009A, anything from 0x0000AF to 0x00012F and any code with bits 30 or 31 set, return
		/// the empty string.
		/// </summary>
		public static string GetDescription(UInt32 errorCode)
		{
			// Remains the return value when no case matches, so callers get an empty string rather
			// than null or an exception for an unknown code.
			string description = "";

			// The switch compares the full 32-bit value with no masking. 0x80000003 therefore does
			// not match the 0x000003 case even though its low bits agree. The six-digit hex labels
			// are ordinary uint constants compared against the whole code.
			switch (errorCode)
			{
                // Codes 0x01 and 0x02 are the "Read Only Flash" pair. The same two detail texts
                // reappear at 0x0E and 0x0F under "Read/Write Flash", so only the category half
                // tells those codes apart.
                case 0x000001:
                    description = Extensions.Localize("Read Only Flash", true) + " - " + Extensions.Localize("Invalid Table", true);
                    break;

                case 0x000002:
                    description = Extensions.Localize("Read Only Flash", true) + " - " + Extensions.Localize("Invalid Table Size", true);
                    break;

                // Codes 0x03 through 0x08 are the six "System Configuration" entries, starting
                // with "Invalid Address". That detail text is shared by many categories below; the
                // prefix alone identifies which block's address failed.
                case 0x000003:
                    description = Extensions.Localize("System Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000004:
                    description = Extensions.Localize("System Configuration", true) + " - " + Extensions.Localize("Invalid Num Channels", true);
                    break;

                case 0x000005:
                    description = Extensions.Localize("System Configuration", true) + " - " + Extensions.Localize("Invalid Num Cylinders", true);
                    break;

                case 0x000006:
                    description = Extensions.Localize("System Configuration", true) + " - " + Extensions.Localize("Invalid Num Gears", true);
                    break;

                case 0x000007:
                    description = Extensions.Localize("System Configuration", true) + " - " + Extensions.Localize("Invalid Associated Cylinders", true);
                    break;

                case 0x000008:
                    description = Extensions.Localize("System Configuration", true) + " - " + Extensions.Localize("Invalid Channel Type", true);
                    break;

                // Codes 0x09 through 0x0D are the five "ADC Configuration" entries, in the order
                // address, mode, hardware channel, minimum ticks and maximum ticks. The DAC block
                // at 0x000C80 uses similar details with the address moved to the end.
                case 0x000009:
                    description = Extensions.Localize("ADC Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x00000A:
                    description = Extensions.Localize("ADC Configuration", true) + " - " + Extensions.Localize("Invalid Mode", true);
                    break;

                case 0x00000B:
                    description = Extensions.Localize("ADC Configuration", true) + " - " + Extensions.Localize("Invalid HW Channel", true);
                    break;

                case 0x00000C:
                    description = Extensions.Localize("ADC Configuration", true) + " - " + Extensions.Localize("Invalid Min Ticks", true);
                    break;

                case 0x00000D:
                    description = Extensions.Localize("ADC Configuration", true) + " - " + Extensions.Localize("Invalid Max Ticks", true);
                    break;

                // Codes 0x0E and 0x0F are the "Read/Write Flash" pair, mirroring the detail texts
                // of 0x01 and 0x02 under a different category.
                case 0x00000E:
                    description = Extensions.Localize("Read/Write Flash", true) + " - " + Extensions.Localize("Invalid Table", true);
                    break;

                case 0x00000F:
                    description = Extensions.Localize("Read/Write Flash", true) + " - " + Extensions.Localize("Invalid Table Size", true);
                    break;

                // Codes 0x10 through 0x18 are the nine "Device Configuration" entries. After the
                // address they cover RPM source, dual-slope settings, map and the four fuel and
                // ignition limits.
                case 0x000010:
                    description = Extensions.Localize("Device Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000011:
                    description = Extensions.Localize("Device Configuration", true) + " - " + Extensions.Localize("Invalid RPM Source", true);
                    break;

                case 0x000012:
                    description = Extensions.Localize("Device Configuration", true) + " - " + Extensions.Localize("Invalid Dual Slope Threshold", true);
                    break;

                case 0x000013:
                    description = Extensions.Localize("Device Configuration", true) + " - " + Extensions.Localize("Invalid Dual Slope Step Size", true);
                    break;

                case 0x000014:
                    description = Extensions.Localize("Device Configuration", true) + " - " + Extensions.Localize("Invalid Map", true);
                    break;

                case 0x000015:
                    description = Extensions.Localize("Device Configuration", true) + " - " + Extensions.Localize("Invalid Max Fuel Enrich", true);
                    break;

                case 0x000016:
                    description = Extensions.Localize("Device Configuration", true) + " - " + Extensions.Localize("Invalid Max Fuel Enlean", true);
                    break;

                case 0x000017:
                    description = Extensions.Localize("Device Configuration", true) + " - " + Extensions.Localize("Invalid Max Ignition Advance", true);
                    break;

                case 0x000018:
                    description = Extensions.Localize("Device Configuration", true) + " - " + Extensions.Localize("Invalid Max Ignition Retard", true);
                    break;

                // Codes 0x19 through 0x22 are the ten "VR Configuration" entries. "Invalid
                // Timeout" at 0x1F reappears with a different prefix at 0x25 and 0x7E, so the
                // whole string, not the detail alone, identifies the code.
                case 0x000019:
                    description = Extensions.Localize("VR Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x00001A:
                    description = Extensions.Localize("VR Configuration", true) + " - " + Extensions.Localize("Invalid System Cfg", true);
                    break;

                case 0x00001B:
                    description = Extensions.Localize("VR Configuration", true) + " - " + Extensions.Localize("Invalid Trigger Edge", true);
                    break;

                case 0x00001C:
                    description = Extensions.Localize("VR Configuration", true) + " - " + Extensions.Localize("Invalid Decay Rate", true);
                    break;

                case 0x00001D:
                    description = Extensions.Localize("VR Configuration", true) + " - " + Extensions.Localize("Invalid Num Sections", true);
                    break;

                case 0x00001E:
                    description = Extensions.Localize("VR Configuration", true) + " - " + Extensions.Localize("Invalid RPM Multiplier", true);
                    break;

                case 0x00001F:
                    description = Extensions.Localize("VR Configuration", true) + " - " + Extensions.Localize("Invalid Timeout", true);
                    break;

                case 0x000020:
                    description = Extensions.Localize("VR Configuration", true) + " - " + Extensions.Localize("Invalid Output Width", true);
                    break;

                case 0x000021:
                    description = Extensions.Localize("VR Configuration", true) + " - " + Extensions.Localize("Invalid Output Offset", true);
                    break;

                case 0x000022:
                    description = Extensions.Localize("VR Configuration", true) + " - " + Extensions.Localize("Invalid Output Accel", true);
                    break;

                // Codes 0x23 through 0x27 are the five "Channel Configuration" entries: address,
                // start count, timeout and the two toggle times.
                case 0x000023:
                    description = Extensions.Localize("Channel Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000024:
                    description = Extensions.Localize("Channel Configuration", true) + " - " + Extensions.Localize("Invalid Start Count", true);
                    break;

                case 0x000025:
                    description = Extensions.Localize("Channel Configuration", true) + " - " + Extensions.Localize("Invalid Timeout", true);
                    break;

                case 0x000026:
                    description = Extensions.Localize("Channel Configuration", true) + " - " + Extensions.Localize("Invalid Toggle On Time", true);
                    break;

                case 0x000027:
                    description = Extensions.Localize("Channel Configuration", true) + " - " + Extensions.Localize("Invalid Toggle Off Time", true);
                    break;

                // Codes 0x28 through 0x2A are the three "Base Configuration" entries. Unlike most
                // blocks this one has no plain "Invalid Address" detail; its address checks are
                // split into default and FRAM configuration addresses.
                case 0x000028:
                    description = Extensions.Localize("Base Configuration", true) + " - " + Extensions.Localize("Invalid Boot Info", true);
                    break;

                case 0x000029:
                    description = Extensions.Localize("Base Configuration", true) + " - " + Extensions.Localize("Invalid Default Cfg Address", true);
                    break;

                case 0x00002A:
                    description = Extensions.Localize("Base Configuration", true) + " - " + Extensions.Localize("Invalid FRAM Cfg Address", true);
                    break;

                // Code 0x2B is the only "Feature Configuration" entry, so a lookup for that
                // category can return nothing but the address text.
                case 0x00002B:
                    description = Extensions.Localize("Feature Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                // Codes 0x2C through 0x30 are the five "Map Switch Configuration" entries. Digital
                // input and filter time reappear under Quick Shift, Launch Control and Speed
                // Limiter with their own codes.
                case 0x00002C:
                    description = Extensions.Localize("Map Switch Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x00002D:
                    description = Extensions.Localize("Map Switch Configuration", true) + " - " + Extensions.Localize("Invalid Digital Input", true);
                    break;

                case 0x00002E:
                    description = Extensions.Localize("Map Switch Configuration", true) + " - " + Extensions.Localize("Invalid Trigger State", true);
                    break;

                case 0x00002F:
                    description = Extensions.Localize("Map Switch Configuration", true) + " - " + Extensions.Localize("Invalid Map Position", true);
                    break;

                case 0x000030:
                    description = Extensions.Localize("Map Switch Configuration", true) + " - " + Extensions.Localize("Invalid Filter Time", true);
                    break;

                // Codes 0x31 through 0x37 are the seven "Quick Shift Configuration" entries, from
                // address through kill time.
                case 0x000031:
                    description = Extensions.Localize("Quick Shift Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000032:
                    description = Extensions.Localize("Quick Shift Configuration", true) + " - " + Extensions.Localize("Invalid Digital Input", true);
                    break;

                case 0x000033:
                    description = Extensions.Localize("Quick Shift Configuration", true) + " - " + Extensions.Localize("Invalid Trigger Edge", true);
                    break;

                case 0x000034:
                    description = Extensions.Localize("Quick Shift Configuration", true) + " - " + Extensions.Localize("Invalid Mode", true);
                    break;

                case 0x000035:
                    description = Extensions.Localize("Quick Shift Configuration", true) + " - " + Extensions.Localize("Invalid Minimum RPM", true);
                    break;

                case 0x000036:
                    description = Extensions.Localize("Quick Shift Configuration", true) + " - " + Extensions.Localize("Invalid Filter Time", true);
                    break;

                case 0x000037:
                    description = Extensions.Localize("Quick Shift Configuration", true) + " - " + Extensions.Localize("Invalid Kill Time", true);
                    break;

                // Codes 0x38 through 0x3B are the four "Rev Limit Configuration" entries: address,
                // mode, RPM and offset.
                case 0x000038:
                    description = Extensions.Localize("Rev Limit Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000039:
                    description = Extensions.Localize("Rev Limit Configuration", true) + " - " + Extensions.Localize("Invalid Mode", true);
                    break;

                case 0x00003A:
                    description = Extensions.Localize("Rev Limit Configuration", true) + " - " + Extensions.Localize("Invalid RPM", true);
                    break;

                case 0x00003B:
                    description = Extensions.Localize("Rev Limit Configuration", true) + " - " + Extensions.Localize("Invalid Offset", true);
                    break;

                // Codes 0x3C through 0x3F are the four "Rev X-tend Configuration" entries. 0x3D is
                // the only detail in the table that names a dependency on another block ("Rev
                // Limit Not Enabled") rather than an invalid field.
                case 0x00003C:
                    description = Extensions.Localize("Rev X-tend Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x00003D:
                    description = Extensions.Localize("Rev X-tend Configuration", true) + " - " + Extensions.Localize("Rev Limit Not Enabled", true);
                    break;

                case 0x00003E:
                    description = Extensions.Localize("Rev X-tend Configuration", true) + " - " + Extensions.Localize("Invalid Hysteresis", true);
                    break;

                case 0x00003F:
                    description = Extensions.Localize("Rev X-tend Configuration", true) + " - " + Extensions.Localize("Invalid Takeover", true);
                    break;

                // Codes 0x40 through 0x44 are the five "Start Fuel Configuration" entries:
                // address, mode, run time, adjustment and table size.
                case 0x000040:
                    description = Extensions.Localize("Start Fuel Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000041:
                    description = Extensions.Localize("Start Fuel Configuration", true) + " - " + Extensions.Localize("Invalid Mode", true);
                    break;

                case 0x000042:
                    description = Extensions.Localize("Start Fuel Configuration", true) + " - " + Extensions.Localize("Invalid Run Time", true);
                    break;

                case 0x000043:
                    description = Extensions.Localize("Start Fuel Configuration", true) + " - " + Extensions.Localize("Invalid Adjustment", true);
                    break;

                case 0x000044:
                    description = Extensions.Localize("Start Fuel Configuration", true) + " - " + Extensions.Localize("Invalid Table Size", true);
                    break;

                // Codes 0x45 through 0x48 are the four "Accel Pump Configuration" entries:
                // address, mode, number of revs and adjustment.
                case 0x000045:
                    description = Extensions.Localize("Accel Pump Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000046:
                    description = Extensions.Localize("Accel Pump Configuration", true) + " - " + Extensions.Localize("Invalid Mode", true);
                    break;

                case 0x000047:
                    description = Extensions.Localize("Accel Pump Configuration", true) + " - " + Extensions.Localize("Invalid Number of Revs", true);
                    break;

                case 0x000048:
                    description = Extensions.Localize("Accel Pump Configuration", true) + " - " + Extensions.Localize("Invalid Adjustment", true);
                    break;

                // Codes 0x49 through 0x66 are the thirty "Auto Tune Configuration" entries, the
                // largest block. 0x55 through 0x5C come in two mirrored runs of four, enrichment
                // and then enleanment, each listing min step, max step, threshold and slope.
                case 0x000049:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x00004A:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Required Run Time", true);
                    break;

                // The detail string passed here contains two spaces between "Required" and
                // "Engine", and Localize receives it exactly as written.
                case 0x00004B:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Required  Engine Temp", true);
                    break;

                case 0x00004C:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Max Enrichment", true);
                    break;

                case 0x00004D:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Max Enleanment", true);
                    break;

                case 0x00004E:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Integrator Step Size", true);
                    break;

                case 0x00004F:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Max Target AFR", true);
                    break;

                case 0x000050:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Min Target AFR", true);
                    break;

                case 0x000051:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Max Sample AFR", true);
                    break;

                case 0x000052:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Min Sample AFR", true);
                    break;

                case 0x000053:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Min Rate", true);
                    break;

                case 0x000054:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Control Rate", true);
                    break;

                // 0x55 to 0x58 are the enrichment run. The enleanment run at 0x59 to 0x5C repeats
                // the same four details in the same order, so code minus 4 maps an enleanment
                // entry to its enrichment twin; for example, 0x5B minus 4 is 0x57, both
                // thresholds.
                case 0x000055:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Enrichment Min Integrator Step Size", true);
                    break;

                case 0x000056:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Enrichment Max Integrator Step Size", true);
                    break;

                case 0x000057:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Enrichment Threshold", true);
                    break;

                case 0x000058:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Enrichment Slope", true);
                    break;

                case 0x000059:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Enleanment Min Integrator Step Size", true);
                    break;

                case 0x00005A:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Enleanment Max Integrator Step Size", true);
                    break;

                case 0x00005B:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Enleanment Threshold", true);
                    break;

                case 0x00005C:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Enleanment Slope", true);
                    break;

                // 0x5D through 0x5F cover the TPS filter, 0x60 through 0x63 the sensor check, and
                // 0x64 through 0x66 the enable switch, closing the Auto Tune block at 0x66.
                case 0x00005D:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid TPS Filter Accel", true);
                    break;

                case 0x00005E:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid TPS Filter Decel", true);
                    break;

                case 0x00005F:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid TPS Filter Time", true);
                    break;

                case 0x000060:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Sensor Check RPM Range", true);
                    break;

                case 0x000061:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Sensor Check TPS Range", true);
                    break;

                case 0x000062:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Sensor Check Percent Adjustment", true);
                    break;

                case 0x000063:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Sensor Check Percent Correction", true);
                    break;

                case 0x000064:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Switch Digital Input", true);
                    break;

                case 0x000065:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Switch State", true);
                    break;

                case 0x000066:
                    description = Extensions.Localize("Auto Tune Configuration", true) + " - " + Extensions.Localize("Invalid Switch Filter Time", true);
                    break;

                // Codes 0x67 through 0x6D are the seven "TPS Configuration" entries. Mode, analog
                // channel, table size and sample rate appear here in the same order as in the
                // Engine Temp and Pressure blocks further down.
                case 0x000067:
                    description = Extensions.Localize("TPS Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000068:
                    description = Extensions.Localize("TPS Configuration", true) + " - " + Extensions.Localize("Invalid Mode", true);
                    break;

                case 0x000069:
                    description = Extensions.Localize("TPS Configuration", true) + " - " + Extensions.Localize("Invalid Analog Channel", true);
                    break;

                case 0x00006A:
                    description = Extensions.Localize("TPS Configuration", true) + " - " + Extensions.Localize("Invalid Table Size", true);
                    break;

                case 0x00006B:
                    description = Extensions.Localize("TPS Configuration", true) + " - " + Extensions.Localize("Invalid Sample Rate", true);
                    break;

                case 0x00006C:
                    description = Extensions.Localize("TPS Configuration", true) + " - " + Extensions.Localize("Invalid Average Count", true);
                    break;

                case 0x00006D:
                    description = Extensions.Localize("TPS Configuration", true) + " - " + Extensions.Localize("Invalid Rate Of Change Rate", true);
                    break;

                // Codes 0x6E through 0x79 are the twelve "Speed/Gear Configuration" entries. 0x6F
                // to 0x74 concern speed and 0x75 to 0x79 concern gear, with separate hardware and
                // software average counts for speed.
                case 0x00006E:
                    description = Extensions.Localize("Speed/Gear Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x00006F:
                    description = Extensions.Localize("Speed/Gear Configuration", true) + " - " + Extensions.Localize("Invalid Speed Mode", true);
                    break;

                case 0x000070:
                    description = Extensions.Localize("Speed/Gear Configuration", true) + " - " + Extensions.Localize("Invalid Speed Trigger Edge", true);
                    break;

                case 0x000071:
                    description = Extensions.Localize("Speed/Gear Configuration", true) + " - " + Extensions.Localize("Invalid Speed Sample Rate", true);
                    break;

                case 0x000072:
                    description = Extensions.Localize("Speed/Gear Configuration", true) + " - " + Extensions.Localize("Invalid Speed Hardware Average Count", true);
                    break;

                case 0x000073:
                    description = Extensions.Localize("Speed/Gear Configuration", true) + " - " + Extensions.Localize("Invalid Speed Software Average Count", true);
                    break;

                case 0x000074:
                    description = Extensions.Localize("Speed/Gear Configuration", true) + " - " + Extensions.Localize("Invalid Speed Timeout", true);
                    break;

                case 0x000075:
                    description = Extensions.Localize("Speed/Gear Configuration", true) + " - " + Extensions.Localize("Invalid Gear Mode", true);
                    break;

                case 0x000076:
                    description = Extensions.Localize("Speed/Gear Configuration", true) + " - " + Extensions.Localize("Invalid Gear Stability Time", true);
                    break;

                case 0x000077:
                    description = Extensions.Localize("Speed/Gear Configuration", true) + " - " + Extensions.Localize("Invalid Gear Sample Rate", true);
                    break;

                case 0x000078:
                    description = Extensions.Localize("Speed/Gear Configuration", true) + " - " + Extensions.Localize("Invalid Gear Analog Channel", true);
                    break;

                case 0x000079:
                    description = Extensions.Localize("Speed/Gear Configuration", true) + " - " + Extensions.Localize("Invalid Gear Analog Average Count", true);
                    break;

                // Codes 0x7A and 0x7B are the two "J1850 Configuration" entries: address and
                // sample rate.
                case 0x00007A:
                    description = Extensions.Localize("J1850 Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x00007B:
                    description = Extensions.Localize("J1850 Configuration", true) + " - " + Extensions.Localize("Invalid Sample Rate", true);
                    break;

                // Codes 0x7C through 0x7E are the three "Wideband Configuration" entries: address,
                // module count and timeout.
                case 0x00007C:
                    description = Extensions.Localize("Wideband Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x00007D:
                    description = Extensions.Localize("Wideband Configuration", true) + " - " + Extensions.Localize("Invalid Number Of Modules", true);
                    break;

                case 0x00007E:
                    description = Extensions.Localize("Wideband Configuration", true) + " - " + Extensions.Localize("Invalid Timeout", true);
                    break;

                // Codes 0x7F through 0x84 are the six "Engine Temp Configuration" entries. The
                // Pressure block at 0x85 to 0x8A uses the same six details in the same order, so
                // each Pressure code is its Engine Temp counterpart plus 6.
                case 0x00007F:
                    description = Extensions.Localize("Engine Temp Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000080:
                    description = Extensions.Localize("Engine Temp Configuration", true) + " - " + Extensions.Localize("Invalid Mode", true);
                    break;

                case 0x000081:
                    description = Extensions.Localize("Engine Temp Configuration", true) + " - " + Extensions.Localize("Invalid Analog Channel", true);
                    break;

                case 0x000082:
                    description = Extensions.Localize("Engine Temp Configuration", true) + " - " + Extensions.Localize("Invalid Table Size", true);
                    break;

                case 0x000083:
                    description = Extensions.Localize("Engine Temp Configuration", true) + " - " + Extensions.Localize("Invalid Sample Rate", true);
                    break;

                case 0x000084:
                    description = Extensions.Localize("Engine Temp Configuration", true) + " - " + Extensions.Localize("Invalid Analog Average Count", true);
                    break;

                // Codes 0x85 through 0x8A are the six "Pressure Configuration" entries. For
                // example, 0x87 is the analog channel, matching 0x81 in the Engine Temp block.
                case 0x000085:
                    description = Extensions.Localize("Pressure Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000086:
                    description = Extensions.Localize("Pressure Configuration", true) + " - " + Extensions.Localize("Invalid Mode", true);
                    break;

                case 0x000087:
                    description = Extensions.Localize("Pressure Configuration", true) + " - " + Extensions.Localize("Invalid Analog Channel", true);
                    break;

                case 0x000088:
                    description = Extensions.Localize("Pressure Configuration", true) + " - " + Extensions.Localize("Invalid Table Size", true);
                    break;

                case 0x000089:
                    description = Extensions.Localize("Pressure Configuration", true) + " - " + Extensions.Localize("Invalid Sample Rate", true);
                    break;

                case 0x00008A:
                    description = Extensions.Localize("Pressure Configuration", true) + " - " + Extensions.Localize("Invalid Analog Average Count", true);
                    break;

                // Codes 0x8B through 0x8F are the five "System Voltage Configuration" entries.
                // This block repeats the Engine Temp pattern without the table-size entry, so it
                // is one code shorter.
                case 0x00008B:
                    description = Extensions.Localize("System Voltage Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x00008C:
                    description = Extensions.Localize("System Voltage Configuration", true) + " - " + Extensions.Localize("Invalid Mode", true);
                    break;

                case 0x00008D:
                    description = Extensions.Localize("System Voltage Configuration", true) + " - " + Extensions.Localize("Invalid Analog Channel", true);
                    break;

                case 0x00008E:
                    description = Extensions.Localize("System Voltage Configuration", true) + " - " + Extensions.Localize("Invalid Sample Rate", true);
                    break;

                case 0x00008F:
                    description = Extensions.Localize("System Voltage Configuration", true) + " - " + Extensions.Localize("Invalid Analog Average Count", true);
                    break;

                // Codes 0x90 through 0x95 are the six "CAN Rx Configuration" entries, covering
                // channel count, data offset, input and output data types and offset/size.
                case 0x000090:
                    description = Extensions.Localize("CAN Rx Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000091:
                    description = Extensions.Localize("CAN Rx Configuration", true) + " - " + Extensions.Localize("Invalid Number Of Channels", true);
                    break;

                case 0x000092:
                    description = Extensions.Localize("CAN Rx Configuration", true) + " - " + Extensions.Localize("Invalid Data Offset", true);
                    break;

                case 0x000093:
                    description = Extensions.Localize("CAN Rx Configuration", true) + " - " + Extensions.Localize("Invalid Input Data Type", true);
                    break;

                case 0x000094:
                    description = Extensions.Localize("CAN Rx Configuration", true) + " - " + Extensions.Localize("Invalid Output Data Type", true);
                    break;

                case 0x000095:
                    description = Extensions.Localize("CAN Rx Configuration", true) + " - " + Extensions.Localize("Invalid Offset/Size", true);
                    break;

                // Codes 0x96 and 0x97 are the two "CAN Tx Configuration" entries: address and
                // rate.
                case 0x000096:
                    description = Extensions.Localize("CAN Tx Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000097:
                    description = Extensions.Localize("CAN Tx Configuration", true) + " - " + Extensions.Localize("Invalid Rate", true);
                    break;

                // Code 0x98 is the single "HV Flyback Configuration" entry. The next listed case
                // is 0x9B, so 0x99 and 0x9A fall through to the empty result.
                case 0x000098:
                    description = Extensions.Localize("HV Flyback Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                // Codes 0x9B through 0xA4 are the ten "Launch Control Configuration" entries.
                // Flags, digital input, switch state, mode, offset and switch filter time also
                // appear among the Speed Limiter codes, though in a different order.
                case 0x00009B:
                    description = Extensions.Localize("Launch Control Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x00009C:
                    description = Extensions.Localize("Launch Control Configuration", true) + " - " + Extensions.Localize("Invalid Flags", true);
                    break;

                case 0x00009D:
                    description = Extensions.Localize("Launch Control Configuration", true) + " - " + Extensions.Localize("Invalid Digital Input", true);
                    break;

                case 0x00009E:
                    description = Extensions.Localize("Launch Control Configuration", true) + " - " + Extensions.Localize("Invalid Switch State", true);
                    break;

                case 0x00009F:
                    description = Extensions.Localize("Launch Control Configuration", true) + " - " + Extensions.Localize("Invalid RPM", true);
                    break;

                case 0x0000A0:
                    description = Extensions.Localize("Launch Control Configuration", true) + " - " + Extensions.Localize("Invalid Mode", true);
                    break;

                case 0x0000A1:
                    description = Extensions.Localize("Launch Control Configuration", true) + " - " + Extensions.Localize("Invalid Offset", true);
                    break;

                case 0x0000A2:
                    description = Extensions.Localize("Launch Control Configuration", true) + " - " + Extensions.Localize("Invalid Switch Filter Time", true);
                    break;

                case 0x0000A3:
                    description = Extensions.Localize("Launch Control Configuration", true) + " - " + Extensions.Localize("Invalid Time", true);
                    break;

                case 0x0000A4:
                    description = Extensions.Localize("Launch Control Configuration", true) + " - " + Extensions.Localize("Invalid CAN Mode", true);
                    break;

                // Codes 0xA5 through 0xAE are the ten "Speed Limiter Configuration" entries, the
                // last of the contiguous low block. Nothing from 0xAF up to 0x12F is listed, so
                // those codes return an empty string.
                case 0x0000A5:
                    description = Extensions.Localize("Speed Limiter Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x0000A6:
                    description = Extensions.Localize("Speed Limiter Configuration", true) + " - " + Extensions.Localize("Invalid Flags", true);
                    break;

                case 0x0000A7:
                    description = Extensions.Localize("Speed Limiter Configuration", true) + " - " + Extensions.Localize("Invalid Digital Input", true);
                    break;

                case 0x0000A8:
                    description = Extensions.Localize("Speed Limiter Configuration", true) + " - " + Extensions.Localize("Invalid Switch State", true);
                    break;

                case 0x0000A9:
                    description = Extensions.Localize("Speed Limiter Configuration", true) + " - " + Extensions.Localize("Invalid Switch Filter Time", true);
                    break;

                case 0x0000AA:
                    description = Extensions.Localize("Speed Limiter Configuration", true) + " - " + Extensions.Localize("Invalid Speed", true);
                    break;

                case 0x0000AB:
                    description = Extensions.Localize("Speed Limiter Configuration", true) + " - " + Extensions.Localize("Invalid Mode", true);
                    break;

                case 0x0000AC:
                    description = Extensions.Localize("Speed Limiter Configuration", true) + " - " + Extensions.Localize("Invalid Offset", true);
                    break;

                case 0x0000AD:
                    description = Extensions.Localize("Speed Limiter Configuration", true) + " - " + Extensions.Localize("Invalid Gear Selection", true);
                    break;

                case 0x0000AE:
                    description = Extensions.Localize("Speed Limiter Configuration", true) + " - " + Extensions.Localize("Invalid RPM", true);
                    break;

                // Codes 0x130 through 0x136 (304 to 310 decimal) are the seven "Table Module"
                // entries. Unlike the configuration blocks they describe table header and axis
                // checks, and none is an "Invalid Address" detail.
                case 0x000130:
                    description = Extensions.Localize("Table Module", true) + " - " + Extensions.Localize("No Table Headers", true);
                    break;

                case 0x000131:
                    description = Extensions.Localize("Table Module", true) + " - " + Extensions.Localize("Invalid Number Of Table Headers", true);
                    break;

                case 0x000132:
                    description = Extensions.Localize("Table Module", true) + " - " + Extensions.Localize("Invalid Number Of Table Headers Per Map", true);
                    break;

                case 0x000133:
                    description = Extensions.Localize("Table Module", true) + " - " + Extensions.Localize("Invalid Table Header Address", true);
                    break;

                case 0x000134:
                    description = Extensions.Localize("Table Module", true) + " - " + Extensions.Localize("Invalid X Axis Element Count", true);
                    break;

                case 0x000135:
                    description = Extensions.Localize("Table Module", true) + " - " + Extensions.Localize("Invalid Y Axis Element Count", true);
                    break;

                case 0x000136:
                    description = Extensions.Localize("Table Module", true) + " - " + Extensions.Localize("Invalid Header Cache Pointer", true);
                    break;

                // Code 0x8FF (2303 decimal) is the only "VR Module" entry and the only one between
                // the Table Module block and 0xBB8. The \' escape in the literal is an ordinary
                // apostrophe in C#.
                case 0x0008FF:
                    description = Extensions.Localize("VR Module", true) + " - " + Extensions.Localize("Signal Unsync\'d", true);
                    break;

                // Codes 0xBB8 through 0xBBB (3000 to 3003 decimal) are the four "O2 Configuration"
                // entries. From here the blocks start at decimal multiples of 50 (3000, 3050,
                // 3100, 3150, 3200, 3250), and the last block starts at 3400.
                case 0x000BB8:
                    description = Extensions.Localize("O2 Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000BB9:
                    description = Extensions.Localize("O2 Configuration", true) + " - " + Extensions.Localize("Invalid Number of Channels", true);
                    break;

                case 0x000BBA:
                    description = Extensions.Localize("O2 Configuration", true) + " - " + Extensions.Localize("Invalid Sample Rate", true);
                    break;

                case 0x000BBB:
                    description = Extensions.Localize("O2 Configuration", true) + " - " + Extensions.Localize("Invalid Number Analog Average Count", true);
                    break;

                // Codes 0xBEA through 0xBEC (3050 to 3052 decimal) are the three "Global Trim
                // Configuration" entries: address, trim adjustment and trim mode.
                case 0x000BEA:
                    description = Extensions.Localize("Global Trim Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000BEB:
                    description = Extensions.Localize("Global Trim Configuration", true) + " - " + Extensions.Localize("Invalid Trim Adjustment", true);
                    break;

                case 0x000BEC:
                    description = Extensions.Localize("Global Trim Configuration", true) + " - " + Extensions.Localize("Invalid Trim Mode", true);
                    break;

                // Codes 0xC1C through 0xC1F (3100 to 3103 decimal) are the four "Trim Pot
                // Configuration" entries. Here the address check is the last code, 0xC1F, rather
                // than the first as in the low blocks.
                case 0x000C1C:
                    description = Extensions.Localize("Trim Pot Configuration", true) + " - " + Extensions.Localize("Invalid Number of Trim Pots", true);
                    break;

                case 0x000C1D:
                    description = Extensions.Localize("Trim Pot Configuration", true) + " - " + Extensions.Localize("Invalid Percent", true);
                    break;

                case 0x000C1E:
                    description = Extensions.Localize("Trim Pot Configuration", true) + " - " + Extensions.Localize("Invalid Voltage", true);
                    break;

                case 0x000C1F:
                    description = Extensions.Localize("Trim Pot Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                // Codes 0xC4E and 0xC4F (3150 and 3151 decimal) are the two entries of this map
                // switch block. Its category literal is passed to Localize exactly as spelled, and
                // it is distinct from the "Map Switch Configuration" text used at 0x2C.
                case 0x000C4E:
                    description = Extensions.Localize("Mutiple Map Switch Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000C4F:
                    description = Extensions.Localize("Mutiple Map Switch Configuration", true) + " - " + Extensions.Localize("Invalid Switch Mode", true);
                    break;

                // Codes 0xC80 through 0xC84 (3200 to 3204 decimal) are the five "DAC
                // Configuration" entries, with the address last at 0xC84. The detail texts spell
                // out "Hardware", "Minimum" and "Maximum", unlike the shorter forms in the ADC
                // block.
                case 0x000C80:
                    description = Extensions.Localize("DAC Configuration", true) + " - " + Extensions.Localize("Invalid Mode", true);
                    break;

                case 0x000C81:
                    description = Extensions.Localize("DAC Configuration", true) + " - " + Extensions.Localize("Invalid Hardware Channel", true);
                    break;

                case 0x000C82:
                    description = Extensions.Localize("DAC Configuration", true) + " - " + Extensions.Localize("Invalid Minimum Ticks", true);
                    break;

                case 0x000C83:
                    description = Extensions.Localize("DAC Configuration", true) + " - " + Extensions.Localize("Invalid Maximum Ticks", true);
                    break;

                case 0x000C84:
                    description = Extensions.Localize("DAC Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                // Codes 0xCB2 through 0xCB7 (3250 to 3255 decimal) are the six "Pulse Width Tuning
                // Configuration" entries, again ending with the address check.
                case 0x000CB2:
                    description = Extensions.Localize("Pulse Width Tuning Configuration", true) + " - " + Extensions.Localize("Invalid Mode", true);
                    break;

                case 0x000CB3:
                    description = Extensions.Localize("Pulse Width Tuning Configuration", true) + " - " + Extensions.Localize("Invalid Channel", true);
                    break;

                case 0x000CB4:
                    description = Extensions.Localize("Pulse Width Tuning Configuration", true) + " - " + Extensions.Localize("Invalid Sample Rate", true);
                    break;

                case 0x000CB5:
                    description = Extensions.Localize("Pulse Width Tuning Configuration", true) + " - " + Extensions.Localize("Invalid Average Count", true);
                    break;

                case 0x000CB6:
                    description = Extensions.Localize("Pulse Width Tuning Configuration", true) + " - " + Extensions.Localize("Invalid Table Size", true);
                    break;

                case 0x000CB7:
                    description = Extensions.Localize("Pulse Width Tuning Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                // Codes 0xD48 through 0xD4D (3400 to 3405 decimal) are the six "EX Configuration"
                // entries and the highest values in the table. The address check sits at 0xD4C,
                // second to last, followed by size.
                case 0x000D48:
                    description = Extensions.Localize("EX Configuration", true) + " - " + Extensions.Localize("Invalid TP Low", true);
                    break;

                case 0x000D49:
                    description = Extensions.Localize("EX Configuration", true) + " - " + Extensions.Localize("Invalid TP High", true);
                    break;

                case 0x000D4A:
                    description = Extensions.Localize("EX Configuration", true) + " - " + Extensions.Localize("Invalid RPM Low", true);
                    break;

                case 0x000D4B:
                    description = Extensions.Localize("EX Configuration", true) + " - " + Extensions.Localize("Invalid RPM High", true);
                    break;

                case 0x000D4C:
                    description = Extensions.Localize("EX Configuration", true) + " - " + Extensions.Localize("Invalid Address", true);
                    break;

                case 0x000D4D:
                    description = Extensions.Localize("EX Configuration", true) + " - " + Extensions.Localize("Invalid Size", true);
                    break;
            }

			// Holds either the joined localized pair for a listed code or the empty string set at
			// the start. Callers can test for empty to tell an unlisted code from a listed one.
			return description;
		}
	}
}
