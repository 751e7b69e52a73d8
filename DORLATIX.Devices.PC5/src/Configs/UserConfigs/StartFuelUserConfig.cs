/*
 * Moves the startup-fuel settings between a DataFile and editable properties, in both directions.
 * DataFileToUserConfig reads the StartFuel bit from the "Flags" entry of the "Feature Address
 * Table" section. It then reads mode, time, adjustment and up to ten temperature-to-fuel points
 * from the "Start Fuel" section, building a new TranslationTable for the points.
 * UserConfigToDataFile writes the same values back, converting the point count to a byte and each
 * fuel output to a signed byte. The write path reads translationTable, which this class assigns
 * only in DataFileToUserConfig, so a page needs to be loaded, or given a table through the public
 * setter, before it is saved.
 */
using System;

using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
	/// <summary>
	/// Startup-fuel settings page: a fixed run-time fuel adjustment plus an
	/// engine-temperature-to-fuel translation table of up to ten points.
	/// </summary>
	[PC5UserConfigurationDisplayNameAttribute ("Startup Fuel")]
	[PC5UserConfigurationDisplayPathAttribute("ConfigureFeature Enables and Input Selections")]
	public sealed class StartFuelUserConfig : UserConfiguration
	{
		/// <summary>
		/// Stored as the StartFuel bit of the shared feature flags rather than inside the "Start
		/// Fuel" section.
		/// </summary>
		[PC5UserConfigurationCategoryAttribute("Configuration")]
		[PC5UserConfigurationDisplayNameAttribute("Enabled/Disabled")]
		[PC5UserConfigurationDescription("Specifies whether startup fuel is on or off")]
		[System.ComponentModel.TypeConverter(typeof(DORLATIX.Design.BoolEnabledDisabledTypeConverter))]
		public bool Enabled { get; set; }

		/// <summary>
		/// Read with an unboxing cast, so the stored "Mode" must be boxed as StartFuelMode or its
		/// underlying integer type, or the cast throws InvalidCastException.
		/// </summary>
		[PC5UserConfigurationCategoryAttribute("Configuration")]
		[PC5UserConfigurationDisplayNameAttribute("Mode")]
		[PC5UserConfigurationDescription("The mode to determine the method of operation")]
		public StartFuelMode ModeStartFuel { get; set; }

		/// <summary>
		/// Filled through Convert.ToSingle, so a stored integer or double time is converted to
		/// float on read; a stored 5 reads as 5.0.
		/// </summary>
		[PC5UserConfigurationCategoryAttribute("Run Time Configuration")]
		[PC5UserConfigurationDisplayNameAttribute("Run Time (sec)")]
		[PC5UserConfigurationDescription("The time in seconds after a start to apply the specified fuel adjustment")]
		public float Time { get; set; }

		/// <summary>
		/// Signed byte, so the adjustment ranges from -128 to 127 before percent formatting.
		/// </summary>
		[PC5UserConfigurationCategoryAttribute("Run Time Configuration")]
		[PC5UserConfigurationDisplayNameAttribute("Add Fuel")]
		[PC5UserConfigurationDescription("The fuel adjustment to apply until run time exceeds the Time setting")]
		[System.ComponentModel.TypeConverter(typeof(DORLATIX.Design.SBytePercentTypeConverter))]
		public SByte Adjustment { get; set; }

		/// <summary>
		/// The constructor does not set this property, so it stays null until DataFileToUserConfig
		/// builds a table or a caller assigns one.
		/// </summary>
		[PC5UserConfigurationCategoryAttribute("Translation Configuration")]
		[PC5UserConfigurationDisplayNameAttribute("Translation Table")]
		[PC5UserConfigurationDescription("The translation Engine Temp to Fuel Adj")]
		public TranslationTable translationTable { get; set; }


		/// <summary>
		/// Leaves every property at its default: Enabled false, Time 0, Adjustment 0, the mode at
		/// its zero value and no table.
		/// </summary>
		public StartFuelUserConfig()
		{

		}

		public override void DataFileToUserConfig(DataFile dataFile)
		{
			// The reference cast to FeatureFlags, and the bool and StartFuelTableEntry casts
			// below, throw InvalidCastException if the stored objects are of other types.
			var flags = (FeatureFlags)dataFile.GetConfigurationByName("Feature Address Table").GetValue("Flags");
			this.Enabled = (bool)(flags.GetValue("StartFuel"));

			var CC = dataFile.GetConfigurationByName("Start Fuel");

			ModeStartFuel = (StartFuelMode)CC.GetValue("Mode");

			Time = Convert.ToSingle(CC.GetValue("Time"));
			// Convert.ToSByte accepts any IConvertible stored value and throws OverflowException
			// when it falls outside -128 to 127, before the property is set.
			Adjustment = Convert.ToSByte(CC.GetValue("Adjustment"));

			// The table is rebuilt on every read. Its size comes from the stored NumTranslations,
			// and slots at or beyond that count keep their defaults.
			translationTable = new TranslationTable("Temperature", "Fuel Adjustment", Convert.ToInt32(CC.GetValue("NumTranslations")));
			// Temperatures are shown to one decimal place and fuel adjustments as whole numbers.
			translationTable.inputPrecision = 1;
			translationTable.outputPrecision = 0;
			// The checks are cumulative: a count of 3 fills indices 0 to 2 from EngineTemperature1
			// to EngineTemperature3. Stored entries are named from 1, while the arrays start at 0.
			// Only ten entries exist, so any count above 10 still reads just ten.
			if (translationTable.numTranslations >= 1)
			{
				// Both the temperature and the fuel value are widened to float, so the table holds
				// one numeric type; the fuel value becomes a signed byte again only on write.
				var tableEntry = (StartFuelTableEntry)CC.GetValue("EngineTemperature1");
				translationTable.inputs[0] = Convert.ToSingle(tableEntry.GetValue("Temperature"));
				translationTable.outputs[0] = Convert.ToSingle(tableEntry.GetValue("Adjustment"));
			}
			if (translationTable.numTranslations >= 2)
			{
				var tableEntry = (StartFuelTableEntry)CC.GetValue("EngineTemperature2");
				translationTable.inputs[1] = Convert.ToSingle(tableEntry.GetValue("Temperature"));
				translationTable.outputs[1] = Convert.ToSingle(tableEntry.GetValue("Adjustment"));
			}
			if (translationTable.numTranslations >= 3)
			{
				var tableEntry = (StartFuelTableEntry)CC.GetValue("EngineTemperature3");
				translationTable.inputs[2] = Convert.ToSingle(tableEntry.GetValue("Temperature"));
				translationTable.outputs[2] = Convert.ToSingle(tableEntry.GetValue("Adjustment"));
			}
			if (translationTable.numTranslations >= 4)
			{
				var tableEntry = (StartFuelTableEntry)CC.GetValue("EngineTemperature4");
				translationTable.inputs[3] = Convert.ToSingle(tableEntry.GetValue("Temperature"));
				translationTable.outputs[3] = Convert.ToSingle(tableEntry.GetValue("Adjustment"));
			}
			if (translationTable.numTranslations >= 5)
			{
				var tableEntry = (StartFuelTableEntry)CC.GetValue("EngineTemperature5");
				translationTable.inputs[4] = Convert.ToSingle(tableEntry.GetValue("Temperature"));
				translationTable.outputs[4] = Convert.ToSingle(tableEntry.GetValue("Adjustment"));
			}
			if (translationTable.numTranslations >= 6)
			{
				var tableEntry = (StartFuelTableEntry)CC.GetValue("EngineTemperature6");
				translationTable.inputs[5] = Convert.ToSingle(tableEntry.GetValue("Temperature"));
				translationTable.outputs[5] = Convert.ToSingle(tableEntry.GetValue("Adjustment"));
			}
			if (translationTable.numTranslations >= 7)
			{
				var tableEntry = (StartFuelTableEntry)CC.GetValue("EngineTemperature7");
				translationTable.inputs[6] = Convert.ToSingle(tableEntry.GetValue("Temperature"));
				translationTable.outputs[6] = Convert.ToSingle(tableEntry.GetValue("Adjustment"));
			}
			if (translationTable.numTranslations >= 8)
			{
				var tableEntry = (StartFuelTableEntry)CC.GetValue("EngineTemperature8");
				translationTable.inputs[7] = Convert.ToSingle(tableEntry.GetValue("Temperature"));
				translationTable.outputs[7] = Convert.ToSingle(tableEntry.GetValue("Adjustment"));
			}
			if (translationTable.numTranslations >= 9)
			{
				var tableEntry = (StartFuelTableEntry)CC.GetValue("EngineTemperature9");
				translationTable.inputs[8] = Convert.ToSingle(tableEntry.GetValue("Temperature"));
				translationTable.outputs[8] = Convert.ToSingle(tableEntry.GetValue("Adjustment"));
			}
			if (translationTable.numTranslations >= 10)
			{
				// Adding an eleventh point would take a new block here and a matching block in
				// UserConfigToDataFile, because neither method loops over the count.
				var tableEntry = (StartFuelTableEntry)CC.GetValue("EngineTemperature10");
				translationTable.inputs[9] = Convert.ToSingle(tableEntry.GetValue("Temperature"));
				translationTable.outputs[9] = Convert.ToSingle(tableEntry.GetValue("Adjustment"));
			}
		}

		/// <summary>
		/// The StartFuel flag is written even when the "Start Fuel" section is absent. The table
		/// and times are written only when the section exists.
		/// </summary>
		public override void UserConfigToDataFile(DataFile dataFile)
		{
			// The flag is set on the FeatureFlags object that GetValue returns, and nothing here
			// stores "Flags" back into the section afterwards.
			var flags = (FeatureFlags)dataFile.GetConfigurationByName("Feature Address Table").GetValue("Flags");
			flags.SetValue("StartFuel", Enabled);

			var startFuel = dataFile.GetConfigurationByName("Start Fuel");

			if (startFuel != null)
			{
				startFuel.SetValue("Mode", ModeStartFuel);

				// Time is written as a float and Adjustment as an sbyte, the same types
				// DataFileToUserConfig converted them into on read.
				startFuel.SetValue("Time", Time);
				startFuel.SetValue("Adjustment", Adjustment);

				// Convert.ToByte throws OverflowException when the count is negative or above 255.
				// Entries at or beyond the count are not written and keep their previous stored
				// values.
				startFuel.SetValue("NumTranslations", Convert.ToByte(translationTable.numTranslations));
				if (translationTable.numTranslations >= 1)
				{
					// Each entry is fetched from the section and changed in place through its own
					// SetValue. The temperature is written as a float with no rounding, unlike the
					// fuel adjustment below it.
					var tableEntry = (StartFuelTableEntry)startFuel.GetValue("EngineTemperature1");
					tableEntry.SetValue("Temperature", translationTable.inputs[0]);
					// Convert.ToSByte rounds to the nearest even number, so 12.5 becomes 12 and
					// 13.5 becomes 14. It throws OverflowException for values outside -128 to 127.
					tableEntry.SetValue("Adjustment", Convert.ToSByte(translationTable.outputs[0]));
				}
				if (translationTable.numTranslations >= 2)
				{
					var tableEntry = (StartFuelTableEntry)startFuel.GetValue("EngineTemperature2");
					tableEntry.SetValue("Temperature", translationTable.inputs[1]);
					tableEntry.SetValue("Adjustment", Convert.ToSByte(translationTable.outputs[1]));
				}
				if (translationTable.numTranslations >= 3)
				{
					var tableEntry = (StartFuelTableEntry)startFuel.GetValue("EngineTemperature3");
					tableEntry.SetValue("Temperature", translationTable.inputs[2]);
					tableEntry.SetValue("Adjustment", Convert.ToSByte(translationTable.outputs[2]));
				}
				if (translationTable.numTranslations >= 4)
				{
					var tableEntry = (StartFuelTableEntry)startFuel.GetValue("EngineTemperature4");
					tableEntry.SetValue("Temperature", translationTable.inputs[3]);
					tableEntry.SetValue("Adjustment", Convert.ToSByte(translationTable.outputs[3]));
				}
				if (translationTable.numTranslations >= 5)
				{
					var tableEntry = (StartFuelTableEntry)startFuel.GetValue("EngineTemperature5");
					tableEntry.SetValue("Temperature", translationTable.inputs[4]);
					tableEntry.SetValue("Adjustment", Convert.ToSByte(translationTable.outputs[4]));
				}
				if (translationTable.numTranslations >= 6)
				{
					var tableEntry = (StartFuelTableEntry)startFuel.GetValue("EngineTemperature6");
					tableEntry.SetValue("Temperature", translationTable.inputs[5]);
					tableEntry.SetValue("Adjustment", Convert.ToSByte(translationTable.outputs[5]));
				}
				if (translationTable.numTranslations >= 7)
				{
					var tableEntry = (StartFuelTableEntry)startFuel.GetValue("EngineTemperature7");
					tableEntry.SetValue("Temperature", translationTable.inputs[6]);
					tableEntry.SetValue("Adjustment", Convert.ToSByte(translationTable.outputs[6]));
				}
				if (translationTable.numTranslations >= 8)
				{
					var tableEntry = (StartFuelTableEntry)startFuel.GetValue("EngineTemperature8");
					tableEntry.SetValue("Temperature", translationTable.inputs[7]);
					tableEntry.SetValue("Adjustment", Convert.ToSByte(translationTable.outputs[7]));
				}
				if (translationTable.numTranslations >= 9)
				{
					var tableEntry = (StartFuelTableEntry)startFuel.GetValue("EngineTemperature9");
					tableEntry.SetValue("Temperature", translationTable.inputs[8]);
					tableEntry.SetValue("Adjustment", Convert.ToSByte(translationTable.outputs[8]));
				}
				if (translationTable.numTranslations >= 10)
				{
					// With a count of 12, Convert.ToByte stores 12, yet only these ten blocks
					// write. A later read then passes 12 to the TranslationTable constructor but
					// fills only ten points.
					var tableEntry = (StartFuelTableEntry)startFuel.GetValue("EngineTemperature10");
					tableEntry.SetValue("Temperature", translationTable.inputs[9]);
					tableEntry.SetValue("Adjustment", Convert.ToSByte(translationTable.outputs[9]));
				}
			}
		}

		public override USER_CFG_TYPE GetConfigType()
		{
			// Returns the same category for every instance, whatever the values of Enabled, the
			// mode or the table.
			return USER_CFG_TYPE.USER_CFG_CONFIGURE;
		}
	}
}
