/*
 * Loads part records from a line-based text file and turns one record into a DataFile of device
 * configuration blocks. OpenPcDbFile collects the key=value lines between a PartNumber line and an
 * End Record line into PcDbRecord objects. It stores them by part number in a dictionary the
 * caller owns. ParseRecordToDdat reads one such record by fixed key names and parses single values
 * and comma-separated per-channel lists with fixed scale factors. It adds each optional block only
 * when that block's trigger key was present. GetMapFileNames splits one entry of the same record,
 * and DeviceNameFromBoardID supplies the device type name stored in the DataFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Configs.DataFiles;
using DORLATIX.Devices.PC5.Devices;
using DORLATIX.Utils;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Diagnostics;

namespace DORLATIX.Devices.PC5.Configs.RecordFiles
{
    /// <summary>
    /// The class has no fields. Each method works only on its arguments and on the objects it
    /// creates. A PcDbRecord filled by OpenPcDbFile can therefore be passed to ParseRecordToDdat or
    /// GetMapFileNames at any later time, and converting the same record twice builds two
    /// independent DataFile objects.
    /// </summary>
    public static class RecFileImporter
    {
        /// <summary>
        /// Fills PcRecords from a file laid out in blocks. A line starting with PartNumber opens a
        /// record, the key=value lines after it fill the record, and a line starting with End
        /// Record stores it. The dictionary is added to and never cleared, so calling this for
        /// several files merges their records. A part number already in the dictionary makes
        /// Dictionary.Add throw ArgumentException. That call is outside the try block, so the
        /// exception leaves the method part-way through the file, and the records stored before it
        /// stay in the dictionary.
        /// </summary>
        public static void OpenPcDbFile(String filename, Dictionary<String, PcDbRecord> PcRecords)
        {
            // Null means no record is open. Every line read while it is null is ignored: anything
            // before the first PartNumber line, and anything between an End Record line and the
            // next PartNumber line. A file with no PartNumber line therefore adds nothing and
            // raises no error.
            PcDbRecord CurrentRecord = null;
            // File.ReadLines reads the file one line at a time, so a large file is never loaded
            // whole. The file stays open until the loop finishes or an exception leaves it, at
            // which point foreach disposes the enumerator and closes the file.
            foreach (String line in File.ReadLines(filename))
            {
                // This prefix test comes before every other test, so any line that begins with
                // PartNumber starts a new record. If a record is still open at that point it is
                // dropped without being stored, because nothing but an End Record line adds it to
                // PcRecords. The same happens to a record still open when the file ends.
                if (line.StartsWith("PartNumber"))
                {
                    CurrentRecord = new PcDbRecord();
                    // Keeps only the text between the first and second '=': PartNumber=AB-12 gives
                    // AB-12, and PartNumber=A=B gives A. A PartNumber line with no '=' has no
                    // index 1. That throws IndexOutOfRangeException, and because this line is
                    // outside the try block the exception leaves the method.
                    CurrentRecord.PartNumber = line.Split('=')[1];
                }
                else if (CurrentRecord != null)
                {
                    // Description also matches by prefix and goes to its own property, not into
                    // values, so ParseRecordToDdat never looks at it. It keeps the text after the
                    // first '=' up to any second '=', the same as PartNumber. A Description line
                    // without '=' throws out of the method, because this assignment is not inside
                    // the try block.
                    if (line.StartsWith("Description"))
                    {
                        CurrentRecord.Description = line.Split('=')[1];
                    }
                    else if (line.StartsWith("End Record"))
                    {
                        // The key is the PartNumber text exactly as read, with no trimming and no
                        // change of case. Part numbers that differ only by a trailing space or by
                        // letter case are stored as separate entries.
                        PcRecords.Add(CurrentRecord.PartNumber, CurrentRecord);
                        // Closing the record here stops later key lines from landing in it. Lines
                        // up to the next PartNumber line are then skipped by the null check above.
                        CurrentRecord = null;
                    }
                    else if (!line.IsNullOrWhiteSpace())
                    {
                        // Every other non-blank line becomes one entry: the key is the text before
                        // the first '=' and the value is the text up to any second '='.
                        // AdcMode=1,1,0,0,1,1 stores key AdcMode with value 1,1,0,0,1,1. Neither
                        // side is trimmed, so AdcMode = 1 stores the key "AdcMode " with a
                        // trailing space, which the exact-key lookups in ParseRecordToDdat will
                        // not find.
                        try
                        {
                            CurrentRecord.values.Add(line.Split('=')[0], line.Split('=')[1]);
                        }
                        catch (Exception e)
                        {
                            // Two kinds of failure end up here: a line without '=' (index 1 out of
                            // range) and a key repeated within one record (Dictionary.Add throws).
                            // The exception text is logged and reading carries on with the next
                            // line. For a repeated key the first value stays in values.
                            Logger.Error(e.ToString(), "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when the record has no MapFileNames entry, so callers
        /// must test for null before using the result. Otherwise the value is split on commas with
        /// no trimming and no removal of empty parts. a.map,b.map gives two names; a.map, b.map
        /// keeps the leading space on the second name; an empty value gives a list holding one
        /// empty string.
        /// </summary>
        public static List<String> GetMapFileNames(PcDbRecord record)
        {
            List<String> mapFileNames = null;
            String mapStr;
            if (record.values.TryGetValue("MapFileNames", out mapStr))
            {
                mapFileNames = mapStr.Split(',').ToList();
            }
            return mapFileNames;
        }
     
        /// <summary>
        /// Creates one configuration object per feature, fills each from its keys in record.values,
        /// and adds to a new DataFile only the blocks whose trigger key was found. The other keys
        /// of a block are parsed even when its flag stays false. No parse is guarded: a value
        /// outside its target type's range, non-numeric text, or a list with too few items throws
        /// out of this method. In that case nothing is returned and no partial DataFile reaches the
        /// caller.
        /// </summary>
        public static DataFile ParseRecordToDdat(PcDbRecord record)
        {
            String str;
            // These flags decide, near the end of the method, which optional blocks are added.
            // Each starts false and is set only inside the branch for its block's trigger key;
            // isAdc, for example, is set only by AdcHwChan. A record that has AdcMaxTicks but no
            // AdcHwChan still parses the ticks, yet the analog block is left out of the result.
            Boolean isAdc = false;
            Boolean isDac = false;
            Boolean isEX = false;
            Boolean isDevice = false;
            Boolean isMapSwitch = false;
            Boolean isQuickShift = false;
            Boolean isRevLimit = false;
            Boolean isRevX = false;
            Boolean isStartFuel = false;
            Boolean isAccelPump = false;
            Boolean isAutoTune = false;
            Boolean isTps = false;
            Boolean isSpeedGear = false;
            Boolean isPressure = false;
            Boolean isSysVolt = false;
            Boolean isEngTemp = false;
            Boolean isJ1850 = false;
            Boolean isWideband = false;
            Boolean isCanRx = false;
            Boolean isCanTx = false;
            Boolean isSFM = false;
            Boolean isO2 = false;
            Boolean isTrimPots = false;
            Boolean isPulseWidthTuning = false;
            Boolean isMultiMap = false;
            Boolean isGlobalTrim = false;
            Boolean isLaunchControl = false;
            Boolean isSpeedLimiter = false;
            Boolean isHvFlyback = false;
            Boolean isChannel = false;
            Boolean isVR = false;

            // The system information block is added whatever keys the record holds. Its Size, like
            // every other block's Size here, is a fixed constant set before any field is filled
            // and never recalculated from the values parsed afterwards. The channel block is the
            // only exception, and only because of the blanking-degree keys.
            SystemInfo systemInfo = new SystemInfo();
            systemInfo.Size = 23;

            // Byte.Parse accepts only whole numbers from 0 to 255, with optional white space
            // around them. A value of 256 or -1 throws OverflowException, and text that is not a
            // number throws FormatException. Neither is caught anywhere in this method, so one bad
            // count stops the whole conversion.
            if (record.values.TryGetValue("SysNumChannels", out str))
            {
                systemInfo.NumChannels = Byte.Parse(str);
            }
            if (record.values.TryGetValue("SysNumCylinders", out str))
            {
                systemInfo.NumCylinders = Byte.Parse(str);
            }
            if (record.values.TryGetValue("SysNumGears", out str))
            {
                systemInfo.NumGears = Byte.Parse(str);
            }

            if (record.values.TryGetValue("SysAssocCylinder", out str))
            {
                // Needs at least four comma-separated numbers, one each for SystemInfo1 to
                // SystemInfo4 in order. Each is cast to ChannelCylinder without checking that it
                // names a defined member. 1,2,3,4 sets the four slots to 1, 2, 3 and 4. 1,2,3
                // throws IndexOutOfRangeException on the fourth slot, and a fifth item is ignored.
                String[] splIndCyl = str.Split(',');
                systemInfo.SystemInfo1.ChannelCylinderNumber = (ChannelCylinder)Byte.Parse(splIndCyl[0]);
                systemInfo.SystemInfo2.ChannelCylinderNumber = (ChannelCylinder)Byte.Parse(splIndCyl[1]);
                systemInfo.SystemInfo3.ChannelCylinderNumber = (ChannelCylinder)Byte.Parse(splIndCyl[2]);
                systemInfo.SystemInfo4.ChannelCylinderNumber = (ChannelCylinder)Byte.Parse(splIndCyl[3]);
            }
            // The || stops at the first key found, so FinalSysType wins whenever it exists and
            // SysType is read only as a fallback. When FinalSysType is missing, its TryGetValue
            // sets str to null, and the second call then writes SysType's value into str. The
            // branch body therefore sees the value of whichever key matched.
            if (record.values.TryGetValue("FinalSysType", out str) ||
                record.values.TryGetValue("SysType", out str))
            {
                String[] splIndCyl = str.Split(',');
                systemInfo.SystemInfo1.ChannelType = (ChannelType)Byte.Parse(splIndCyl[0]);
                systemInfo.SystemInfo2.ChannelType = (ChannelType)Byte.Parse(splIndCyl[1]);
                systemInfo.SystemInfo3.ChannelType = (ChannelType)Byte.Parse(splIndCyl[2]);
                systemInfo.SystemInfo4.ChannelType = (ChannelType)Byte.Parse(splIndCyl[3]);
            }

            if (record.values.TryGetValue("SysIntfFlags", out str))
            {
                // Flag words are written in hexadecimal. Convert.ToUInt32 with base 16 accepts an
                // optional 0x prefix, so 1A and 0x1A both give 26. A value longer than eight hex
                // digits throws OverflowException, and an empty value throws as well, so the key
                // must hold a real number when present.
                systemInfo.ModuleFlagsA.Value = Convert.ToUInt32(str, 16);
            }
            if (record.values.TryGetValue("SysFeatureFlags", out str))
            {
                systemInfo.ModuleFlagsB.Value = Convert.ToUInt32(str, 16);
            }

            // The analog block holds six channels. Each channel takes the same position from six
            // parallel comma lists: AdcHwChan, AdcMaxTicks, AdcMaxVolts, AdcMinTicks, AdcMinVolts
            // and AdcMode. Every list that is present must have at least six items, or the first
            // missing index throws. Items after the sixth are ignored.
            Analog analog = new Analog();
            analog.Size = 64;

            // AdcHwChan alone decides whether the analog block is added. Its items are parsed as
            // Int32 and cast to AnalogProcessorChannel with no check that the number names a
            // defined channel, so an undefined number is stored as it is.
            if (record.values.TryGetValue("AdcHwChan", out str))
            {
                isAdc = true;
                string[] splAnalogChan = str.Split(',');
                analog.Channel1.ProcessorChannel = (AnalogProcessorChannel)Int32.Parse(splAnalogChan[0]);
                analog.Channel2.ProcessorChannel = (AnalogProcessorChannel)Int32.Parse(splAnalogChan[1]);
                analog.Channel3.ProcessorChannel = (AnalogProcessorChannel)Int32.Parse(splAnalogChan[2]);
                analog.Channel4.ProcessorChannel = (AnalogProcessorChannel)Int32.Parse(splAnalogChan[3]);
                analog.Channel5.ProcessorChannel = (AnalogProcessorChannel)Int32.Parse(splAnalogChan[4]);
                analog.Channel6.ProcessorChannel = (AnalogProcessorChannel)Int32.Parse(splAnalogChan[5]);
            }
            if (record.values.TryGetValue("AdcMaxTicks", out str))
            {
                string[] splMaxTicks = str.Split(',');
                // Parsing as Int32 and then casting to UInt16 keeps only the low 16 bits, because
                // C# casts are unchecked by default. 4095 stays 4095, 70000 becomes 4464 and -1
                // becomes 65535, where UInt16.Parse would have thrown for the last two.
                analog.Channel1.MaximumTicks = (UInt16)Int32.Parse(splMaxTicks[0]);
                analog.Channel2.MaximumTicks = (UInt16)Int32.Parse(splMaxTicks[1]);
                analog.Channel3.MaximumTicks = (UInt16)Int32.Parse(splMaxTicks[2]);
                analog.Channel4.MaximumTicks = (UInt16)Int32.Parse(splMaxTicks[3]);
                analog.Channel5.MaximumTicks = (UInt16)Int32.Parse(splMaxTicks[4]);
                analog.Channel6.MaximumTicks = (UInt16)Int32.Parse(splMaxTicks[5]);
            }
            if (record.values.TryGetValue("AdcMaxVolts", out str))
            {
                string[] splMaxVolts = str.Split(',');
                // The file gives voltages in thousandths, so dividing by 1000 stores volts: 4980
                // becomes 4.98. float.Parse uses the current thread culture. A file value written
                // with a decimal point may therefore parse differently on a machine whose culture
                // uses a comma as the decimal separator.
                analog.Channel1.MaximumVoltage = float.Parse(splMaxVolts[0]) / 1000;
                analog.Channel2.MaximumVoltage = float.Parse(splMaxVolts[1]) / 1000;
                analog.Channel3.MaximumVoltage = float.Parse(splMaxVolts[2]) / 1000;
                analog.Channel4.MaximumVoltage = float.Parse(splMaxVolts[3]) / 1000;
                analog.Channel5.MaximumVoltage = float.Parse(splMaxVolts[4]) / 1000;
                analog.Channel6.MaximumVoltage = float.Parse(splMaxVolts[5]) / 1000;
            }
            if (record.values.TryGetValue("AdcMinTicks", out str))
            {
                string[] splMinTicks = str.Split(',');
                analog.Channel1.MinimumTicks = (UInt16)Int32.Parse(splMinTicks[0]);
                analog.Channel2.MinimumTicks = (UInt16)Int32.Parse(splMinTicks[1]);
                analog.Channel3.MinimumTicks = (UInt16)Int32.Parse(splMinTicks[2]);
                analog.Channel4.MinimumTicks = (UInt16)Int32.Parse(splMinTicks[3]);
                analog.Channel5.MinimumTicks = (UInt16)Int32.Parse(splMinTicks[4]);
                analog.Channel6.MinimumTicks = (UInt16)Int32.Parse(splMinTicks[5]);
            }
            if (record.values.TryGetValue("AdcMinVolts", out str))
            {
                string[] splMinVolts = str.Split(',');
                analog.Channel1.MinimumVoltage = float.Parse(splMinVolts[0]) / 1000;
                analog.Channel2.MinimumVoltage = float.Parse(splMinVolts[1]) / 1000;
                analog.Channel3.MinimumVoltage = float.Parse(splMinVolts[2]) / 1000;
                analog.Channel4.MinimumVoltage = float.Parse(splMinVolts[3]) / 1000;
                analog.Channel5.MinimumVoltage = float.Parse(splMinVolts[4]) / 1000;
                analog.Channel6.MinimumVoltage = float.Parse(splMinVolts[5]) / 1000;
            }
            if (record.values.TryGetValue("AdcMode", out str))
            {
                string[] splAdcMode = str.Split(',');
                // A channel is enabled only when its item equals 1. The values 0, 2 or any other
                // integer leave Enabled false, while text that is not an integer throws. The other
                // mode lists in this method that end in == 1 follow the same rule.
                analog.Channel1.Enabled = Int32.Parse(splAdcMode[0]) == 1;
                analog.Channel2.Enabled = Int32.Parse(splAdcMode[1]) == 1;
                analog.Channel3.Enabled = Int32.Parse(splAdcMode[2]) == 1;
                analog.Channel4.Enabled = Int32.Parse(splAdcMode[3]) == 1;
                analog.Channel5.Enabled = Int32.Parse(splAdcMode[4]) == 1;
                analog.Channel6.Enabled = Int32.Parse(splAdcMode[5]) == 1;
            }

            // The digital block covers two channels, taken from the first two items of each Dac
            // list; later items are ignored. DacRate is the block's trigger key, so the other Dac
            // keys are parsed without DacRate but the block is then left out of the DataFile.
            Digital digital = new Digital();
            digital.Size = 37;
            if (record.values.TryGetValue("DacRate", out str))
            {
                isDac = true;
                digital.Rate = UInt32.Parse(str);
            }
            if (record.values.TryGetValue("DacNumChans", out str))
            {
                digital.NumChannels = Byte.Parse(str);
            }
            // Enabled is true only where the item equals 1. Each list must hold at least two items
            // or indexing the second one throws.
            if (record.values.TryGetValue("DacChanMode", out str))
            {
                string[] splDacChanMode = str.Split(',');
                digital.Channel1.Enabled = Int32.Parse(splDacChanMode[0]) == 1;
                digital.Channel2.Enabled = Int32.Parse(splDacChanMode[1]) == 1;
            }
            if (record.values.TryGetValue("DacChanMode", out str))
            {
                string[] splDacChanMode = str.Split(',');
                digital.Channel1.ProcessorChannel = (DigitalProcessorChannel)(Byte)Int32.Parse(splDacChanMode[0]);
                digital.Channel2.ProcessorChannel = (DigitalProcessorChannel)(Byte)Int32.Parse(splDacChanMode[1]);
            }
            if (record.values.TryGetValue("DacMinTicks", out str))
            {
                string[] splDacMinTicks = str.Split(',');
                // UInt32.Parse rejects negative numbers. Here -1 throws OverflowException instead
                // of wrapping the way the (UInt16) casts in the analog block do. The largest
                // accepted value is 4294967295.
                digital.Channel1.MinimumTicks = UInt32.Parse(splDacMinTicks[0]);
                digital.Channel2.MinimumTicks = UInt32.Parse(splDacMinTicks[1]);
            }
            if (record.values.TryGetValue("DacMinVolts", out str))
            {
                string[] splDacMinVolts = str.Split(',');
                digital.Channel1.MinimumVoltage = float.Parse(splDacMinVolts[0]) / 1000;
                digital.Channel2.MinimumVoltage = float.Parse(splDacMinVolts[1]) / 1000;
            }
            if (record.values.TryGetValue("DacMaxTicks", out str))
            {
                string[] splDacMaxTicks = str.Split(',');
                digital.Channel1.MaximumTicks = UInt32.Parse(splDacMaxTicks[0]);
                digital.Channel2.MaximumTicks = UInt32.Parse(splDacMaxTicks[1]);
            }
            if (record.values.TryGetValue("DacMaxVolts", out str))
            {
                string[] splDacMaxVolts = str.Split(',');
                digital.Channel1.MaximumVoltage = float.Parse(splDacMaxVolts[0]) / 1000;
                digital.Channel2.MaximumVoltage = float.Parse(splDacMaxVolts[1]) / 1000;
            }

            // ExMinTps is the EX block's trigger key. The throttle limits are given in tenths, so
            // ExMinTps=125 gives 12.5 and ExMaxTps=1000 gives 100.
            EX ex = new EX();
            ex.Size = 38;
            if (record.values.TryGetValue("ExMinTps", out str))
            {
                isEX = true;
                ex.MinimumTPS = float.Parse(str) / 10;
            }
            if (record.values.TryGetValue("ExMaxTps", out str))
            {
                ex.MaximumTPS = float.Parse(str) / 10;
            }
            // RPM limits are unsigned 32-bit values with no scaling. A negative value throws
            // rather than being clamped.
            if (record.values.TryGetValue("ExMinRpm", out str))
            {
                ex.MinimumRPM = UInt32.Parse(str);
            }
            if (record.values.TryGetValue("ExMaxRpm", out str))
            {
                ex.MaximumRPM = UInt32.Parse(str);
            }
            if (record.values.TryGetValue("ExMaxFuel", out str))
            {
                // Fuel and ignition change limits are parsed as signed 32-bit integers with no
                // scaling. A negative value such as -20 is kept exactly as written.
                ex.maxFuelChange = Int32.Parse(str);
            }
            if (record.values.TryGetValue("ExMinFuel", out str))
            {
                ex.minFuelChange = Int32.Parse(str);
            }
            if (record.values.TryGetValue("ExMaxIgn", out str))
            {
                ex.maxIgnChange = Int32.Parse(str);
            }
            if (record.values.TryGetValue("ExMinIgn", out str))
            {
                ex.minIgnChange = Int32.Parse(str);
            }
            if (record.values.TryGetValue("ExFlags", out str))
            {
                // ExFlags is read by UInt16.Parse as a decimal integer. A value written in hex
                // such as 1A throws FormatException, while 26 is accepted, and anything above
                // 65535 throws OverflowException.
                ex.exFlags = UInt16.Parse(str);
            }

            // DeviceRpmSource is the device block's trigger key. The byte is cast to
            // DeviceRPMSource without checking that it is defined.
            Device device = new Device();
            device.Size = 24;
            if (record.values.TryGetValue("DeviceRpmSource", out str))
            {
                isDevice = true;
                device.RPMSource = (DeviceRPMSource)Byte.Parse(str);
            }
            if (record.values.TryGetValue("DeviceDefaultMap", out str))
            {
                device.DefaultMapPosition = Byte.Parse(str);
            }
            if (record.values.TryGetValue("DeviceDualSlopeThreshold", out str))
            {
                device.DualSlopeThreshold = Byte.Parse(str);
            }
            if (record.values.TryGetValue("DeviceDualSlopeStepSize", out str))
            {
                device.DualSlopeStepSize = Byte.Parse(str);
            }
            if (record.values.TryGetValue("DeviceMaxFuelEnrich", out str))
            {
                // Percent-style limits are given in hundredths. Decimal division keeps them exact,
                // so DeviceMaxFuelEnrich=2500 gives 25 and 1234 gives 12.34 with no binary
                // rounding.
                device.MaximumFuelEnrichment = Decimal.Parse(str) / 100;
            }
            if (record.values.TryGetValue("DeviceMaxFuelEnlean", out str))
            {
                // Dividing by -100 flips the sign, so the enleanment and retard limits are stored
                // as negatives of the file values. DeviceMaxFuelEnlean=2500 gives -25, and a file
                // value of -2500 comes out as 25.
                device.MaximumFuelEnleanment = Decimal.Parse(str) / -100;
            }
            if (record.values.TryGetValue("DeviceMaxIgnitionAdvance", out str))
            {
                device.MaximumIgnitionAdvance = Decimal.Parse(str) / 100;
            }
            if (record.values.TryGetValue("DeviceMaxIgnitionRetard", out str))
            {
                device.MaximumIgnitionRetard = Decimal.Parse(str) / -100;
            }

            // Channel fields for four channels are read in two passes. The first pass uses the
            // Final* keys. The second pass, with the plain Channel* keys, runs only when
            // FinalChannelMode was absent. The Size set here is always replaced below by 120 or
            // 104.
            Channel channels = new Channel();
            channels.Size = 120;

            // Takes four blanking values in thousandths, so 1500 becomes 1.5. Whether this key is
            // present is the only thing that decides the block's Size in this pass: 120 with it
            // and 104 without it.
            if (record.values.TryGetValue("FinalChannelBlankingDegree", out str))
            {
                string[] splBlankingDegree = str.Split(',');
                channels.BlankingDegrees1 = float.Parse(splBlankingDegree[0]) / 1000;
                channels.BlankingDegrees2 = float.Parse(splBlankingDegree[1]) / 1000;
                channels.BlankingDegrees3 = float.Parse(splBlankingDegree[2]) / 1000;
                channels.BlankingDegrees4 = float.Parse(splBlankingDegree[3]) / 1000;
                channels.Size = 120;
            }
            else
            {
                channels.Size = 104;
            }
            if (record.values.TryGetValue("FinalChannelMode", out str))
            {
                // FinalChannelMode is the only key that sets isChannel in this first pass. Without
                // it, the legacy pass below runs over whatever Final* values were already written,
                // and the block is added only if ChannelMode exists.
                isChannel = true;
                string[] splChanMode = str.Split(',');
                channels.Channel1.Mode = (ChannelMode)Byte.Parse(splChanMode[0]);
                channels.Channel2.Mode = (ChannelMode)Byte.Parse(splChanMode[1]);
                channels.Channel3.Mode = (ChannelMode)Byte.Parse(splChanMode[2]);
                channels.Channel4.Mode = (ChannelMode)Byte.Parse(splChanMode[3]);
            }
            if (record.values.TryGetValue("FinalChannelOffset", out str))
            {
                string[] splChanOffset = str.Split(',');
                // Offsets, clamps, delays, timeouts and toggle times are unsigned 16-bit values
                // with no scaling. A value outside 0 to 65535 throws OverflowException.
                channels.Channel1.Offset = UInt16.Parse(splChanOffset[0]);
                channels.Channel2.Offset = UInt16.Parse(splChanOffset[1]);
                channels.Channel3.Offset = UInt16.Parse(splChanOffset[2]);
                channels.Channel4.Offset = UInt16.Parse(splChanOffset[3]);
            }
            if (record.values.TryGetValue("FinalChannelClamp", out str))
            {
                string[] splChanClamp = str.Split(',');
                channels.Channel1.Clamp = UInt16.Parse(splChanClamp[0]);
                channels.Channel2.Clamp = UInt16.Parse(splChanClamp[1]);
                channels.Channel3.Clamp = UInt16.Parse(splChanClamp[2]);
                channels.Channel4.Clamp = UInt16.Parse(splChanClamp[3]);
            }
            if (record.values.TryGetValue("FinalChannelDelay", out str))
            {
                string[] splChanDelay = str.Split(',');
                channels.Channel1.Delay = UInt16.Parse(splChanDelay[0]);
                channels.Channel2.Delay = UInt16.Parse(splChanDelay[1]);
                channels.Channel3.Delay = UInt16.Parse(splChanDelay[2]);
                channels.Channel4.Delay = UInt16.Parse(splChanDelay[3]);
            }
            if (record.values.TryGetValue("FinalChannelStartCount", out str))
            {
                string[] splChan = str.Split(',');
                // Start counts and RPM multipliers must fit in a byte, 0 to 255. Each of the four
                // items goes to the channel at the same position.
                channels.Channel1.StartCount = Byte.Parse(splChan[0]);
                channels.Channel2.StartCount = Byte.Parse(splChan[1]);
                channels.Channel3.StartCount = Byte.Parse(splChan[2]);
                channels.Channel4.StartCount = Byte.Parse(splChan[3]);
            }
            if (record.values.TryGetValue("FinalChannelRpmMuliplier", out str))
            {
                string[] splChan = str.Split(',');
                channels.Channel1.RPMMultiplier = Byte.Parse(splChan[0]);
                channels.Channel2.RPMMultiplier = Byte.Parse(splChan[1]);
                channels.Channel3.RPMMultiplier = Byte.Parse(splChan[2]);
                channels.Channel4.RPMMultiplier = Byte.Parse(splChan[3]);
            }
            if (record.values.TryGetValue("FinalChannelInputFilter", out str))
            {
                string[] splChan = str.Split(',');
                // Each input-filter item packs two four-bit values into one byte. The low nibble
                // becomes the RPM filter; the high nibble, shifted down by four, becomes the accel
                // filter. For 37 (hex 25) that gives RPMFilter 5 and AccelFilter 2. A value above
                // 255 throws before it is split, so both nibbles must come from a single byte.
                channels.Channel1.RPMFilter = (Byte)(Byte.Parse(splChan[0]) & 0x0F);
                channels.Channel2.RPMFilter = (Byte)(Byte.Parse(splChan[1]) & 0x0F);
                channels.Channel3.RPMFilter = (Byte)(Byte.Parse(splChan[2]) & 0x0F);
                channels.Channel4.RPMFilter = (Byte)(Byte.Parse(splChan[3]) & 0x0F);

                channels.Channel1.AccelFilter = (Byte)((Byte.Parse(splChan[0]) & 0xF0) >> 4);
                channels.Channel2.AccelFilter = (Byte)((Byte.Parse(splChan[1]) & 0xF0) >> 4);
                channels.Channel3.AccelFilter = (Byte)((Byte.Parse(splChan[2]) & 0xF0) >> 4);
                channels.Channel4.AccelFilter = (Byte)((Byte.Parse(splChan[3]) & 0xF0) >> 4);
            }
            if (record.values.TryGetValue("FinalChannelTimeout", out str))
            {
                string[] splChanTimeout = str.Split(',');
                channels.Channel1.Timeout = UInt16.Parse(splChanTimeout[0]);
                channels.Channel2.Timeout = UInt16.Parse(splChanTimeout[1]);
                channels.Channel3.Timeout = UInt16.Parse(splChanTimeout[2]);
                channels.Channel4.Timeout = UInt16.Parse(splChanTimeout[3]);
            }
            if (record.values.TryGetValue("FinalChannelToggleOff", out str))
            {
                string[] splChanToggleOff = str.Split(',');
                channels.Channel1.ToggleOffTime = UInt16.Parse(splChanToggleOff[0]);
                channels.Channel2.ToggleOffTime = UInt16.Parse(splChanToggleOff[1]);
                channels.Channel3.ToggleOffTime = UInt16.Parse(splChanToggleOff[2]);
                channels.Channel4.ToggleOffTime = UInt16.Parse(splChanToggleOff[3]);
            }
            if (record.values.TryGetValue("FinalChannelToggleOn", out str))
            {
                string[] splChanToggleOn = str.Split(',');
                channels.Channel1.ToggleOnTime = UInt16.Parse(splChanToggleOn[0]);
                channels.Channel2.ToggleOnTime = UInt16.Parse(splChanToggleOn[1]);
                channels.Channel3.ToggleOnTime = UInt16.Parse(splChanToggleOn[2]);
                channels.Channel4.ToggleOnTime = UInt16.Parse(splChanToggleOn[3]);
            }
            if (record.values.TryGetValue("FinalChannelBaseTrim", out str))
            {
                string[] splChanBaseTrim = str.Split(',');
                // SByte.Parse accepts -128 to 127, so trims may be negative, such as -5. A value
                // of 128 throws OverflowException.
                channels.Channel1.GlobalTrim = SByte.Parse(splChanBaseTrim[0]);
                channels.Channel2.GlobalTrim = SByte.Parse(splChanBaseTrim[1]);
                channels.Channel3.GlobalTrim = SByte.Parse(splChanBaseTrim[2]);
                channels.Channel4.GlobalTrim = SByte.Parse(splChanBaseTrim[3]);
            }
            if (record.values.TryGetValue("FinalChannelDegreesTdc", out str))
            {
                string[] splDegTdc = str.Split(',');
                // Degrees are given in hundredths, so 3550 becomes 35.5. float.Parse also accepts
                // a sign, so -500 gives -5.
                channels.Channel1.TDCDegree = float.Parse(splDegTdc[0]) / 100;
                channels.Channel2.TDCDegree = float.Parse(splDegTdc[1]) / 100;
                channels.Channel3.TDCDegree = float.Parse(splDegTdc[2]) / 100;
                channels.Channel4.TDCDegree = float.Parse(splDegTdc[3]) / 100;
            }
            if (record.values.TryGetValue("FinalChannelFlags", out str))
            {
                string[] splFlags = str.Split(',');
                // Each channel's flags item is hexadecimal and is parsed the same way as the
                // system flag words, with an optional 0x prefix.
                channels.Channel1.Flags.Value = Convert.ToUInt32(splFlags[0], 16);
                channels.Channel2.Flags.Value = Convert.ToUInt32(splFlags[1], 16);
                channels.Channel3.Flags.Value = Convert.ToUInt32(splFlags[2], 16);
                channels.Channel4.Flags.Value = Convert.ToUInt32(splFlags[3], 16);
            }

            // This legacy pass runs only when FinalChannelMode was not found. It recalculates Size
            // from ChannelBlankingDegree and overwrites every field whose plain key is present. A
            // record with FinalChannelOffset but no FinalChannelMode keeps the Final offsets only
            // if ChannelOffset is missing. If ChannelMode is also absent, isChannel stays false
            // and none of the channel data is added.
            if (!isChannel)
            {
                if (record.values.TryGetValue("ChannelBlankingDegree", out str))
                {
                    string[] splBlankingDegree = str.Split(',');
                    channels.BlankingDegrees1 = float.Parse(splBlankingDegree[0]) / 1000;
                    channels.BlankingDegrees2 = float.Parse(splBlankingDegree[1]) / 1000;
                    channels.BlankingDegrees3 = float.Parse(splBlankingDegree[2]) / 1000;
                    channels.BlankingDegrees4 = float.Parse(splBlankingDegree[3]) / 1000;
                    channels.Size = 120;
                }
                else
                {
                    channels.Size = 104;
                }
                if (record.values.TryGetValue("ChannelMode", out str))
                {
                    // ChannelMode is the legacy trigger key. Either it or FinalChannelMode is
                    // enough to add the channel block.
                    isChannel = true;
                    string[] splChanMode = str.Split(',');
                    channels.Channel1.Mode = (ChannelMode)Byte.Parse(splChanMode[0]);
                    channels.Channel2.Mode = (ChannelMode)Byte.Parse(splChanMode[1]);
                    channels.Channel3.Mode = (ChannelMode)Byte.Parse(splChanMode[2]);
                    channels.Channel4.Mode = (ChannelMode)Byte.Parse(splChanMode[3]);
                }
                if (record.values.TryGetValue("ChannelOffset", out str))
                {
                    string[] splChanOffset = str.Split(',');
                    channels.Channel1.Offset = UInt16.Parse(splChanOffset[0]);
                    channels.Channel2.Offset = UInt16.Parse(splChanOffset[1]);
                    channels.Channel3.Offset = UInt16.Parse(splChanOffset[2]);
                    channels.Channel4.Offset = UInt16.Parse(splChanOffset[3]);
                }
                if (record.values.TryGetValue("ChannelClamp", out str))
                {
                    string[] splChanClamp = str.Split(',');
                    channels.Channel1.Clamp = UInt16.Parse(splChanClamp[0]);
                    channels.Channel2.Clamp = UInt16.Parse(splChanClamp[1]);
                    channels.Channel3.Clamp = UInt16.Parse(splChanClamp[2]);
                    channels.Channel4.Clamp = UInt16.Parse(splChanClamp[3]);
                }
                if (record.values.TryGetValue("ChannelDelay", out str))
                {
                    string[] splChanDelay = str.Split(',');
                    channels.Channel1.Delay = UInt16.Parse(splChanDelay[0]);
                    channels.Channel2.Delay = UInt16.Parse(splChanDelay[1]);
                    channels.Channel3.Delay = UInt16.Parse(splChanDelay[2]);
                    channels.Channel4.Delay = UInt16.Parse(splChanDelay[3]);
                }
                if (record.values.TryGetValue("ChannelStartCount", out str))
                {
                    string[] splChan = str.Split(',');
                    channels.Channel1.StartCount = Byte.Parse(splChan[0]);
                    channels.Channel2.StartCount = Byte.Parse(splChan[1]);
                    channels.Channel3.StartCount = Byte.Parse(splChan[2]);
                    channels.Channel4.StartCount = Byte.Parse(splChan[3]);
                }
                if (record.values.TryGetValue("ChannelRpmMuliplier", out str))
                {
                    string[] splChan = str.Split(',');
                    channels.Channel1.RPMMultiplier = Byte.Parse(splChan[0]);
                    channels.Channel2.RPMMultiplier = Byte.Parse(splChan[1]);
                    channels.Channel3.RPMMultiplier = Byte.Parse(splChan[2]);
                    channels.Channel4.RPMMultiplier = Byte.Parse(splChan[3]);
                }
                if (record.values.TryGetValue("ChannelInputFilter", out str))
                {
                    string[] splChan = str.Split(',');
                    // Uses the same nibble split as the Final* pass: the low four bits go to
                    // RPMFilter and the high four bits to AccelFilter. 241 (hex F1) gives 1 and
                    // 15.
                    channels.Channel1.RPMFilter = (Byte)(Byte.Parse(splChan[0]) & 0x0F);
                    channels.Channel2.RPMFilter = (Byte)(Byte.Parse(splChan[1]) & 0x0F);
                    channels.Channel3.RPMFilter = (Byte)(Byte.Parse(splChan[2]) & 0x0F);
                    channels.Channel4.RPMFilter = (Byte)(Byte.Parse(splChan[3]) & 0x0F);

                    channels.Channel1.AccelFilter = (Byte)((Byte.Parse(splChan[0]) & 0xF0) >> 4);
                    channels.Channel2.AccelFilter = (Byte)((Byte.Parse(splChan[1]) & 0xF0) >> 4);
                    channels.Channel3.AccelFilter = (Byte)((Byte.Parse(splChan[2]) & 0xF0) >> 4);
                    channels.Channel4.AccelFilter = (Byte)((Byte.Parse(splChan[3]) & 0xF0) >> 4);
                }
                if (record.values.TryGetValue("ChannelTimeout", out str))
                {
                    string[] splChanTimeout = str.Split(',');
                    channels.Channel1.Timeout = UInt16.Parse(splChanTimeout[0]);
                    channels.Channel2.Timeout = UInt16.Parse(splChanTimeout[1]);
                    channels.Channel3.Timeout = UInt16.Parse(splChanTimeout[2]);
                    channels.Channel4.Timeout = UInt16.Parse(splChanTimeout[3]);
                }
                if (record.values.TryGetValue("ChannelToggleOff", out str))
                {
                    string[] splChanToggleOff = str.Split(',');
                    channels.Channel1.ToggleOffTime = UInt16.Parse(splChanToggleOff[0]);
                    channels.Channel2.ToggleOffTime = UInt16.Parse(splChanToggleOff[1]);
                    channels.Channel3.ToggleOffTime = UInt16.Parse(splChanToggleOff[2]);
                    channels.Channel4.ToggleOffTime = UInt16.Parse(splChanToggleOff[3]);
                }
                if (record.values.TryGetValue("ChannelToggleOn", out str))
                {
                    string[] splChanToggleOn = str.Split(',');
                    channels.Channel1.ToggleOnTime = UInt16.Parse(splChanToggleOn[0]);
                    channels.Channel2.ToggleOnTime = UInt16.Parse(splChanToggleOn[1]);
                    channels.Channel3.ToggleOnTime = UInt16.Parse(splChanToggleOn[2]);
                    channels.Channel4.ToggleOnTime = UInt16.Parse(splChanToggleOn[3]);
                }
                if (record.values.TryGetValue("ChannelBaseTrim", out str))
                {
                    string[] splChanBaseTrim = str.Split(',');
                    // The same signed-byte range, -128 to 127, applies to the legacy base trims.
                    channels.Channel1.GlobalTrim = SByte.Parse(splChanBaseTrim[0]);
                    channels.Channel2.GlobalTrim = SByte.Parse(splChanBaseTrim[1]);
                    channels.Channel3.GlobalTrim = SByte.Parse(splChanBaseTrim[2]);
                    channels.Channel4.GlobalTrim = SByte.Parse(splChanBaseTrim[3]);
                }
                if (record.values.TryGetValue("ChannelDegreesTdc", out str))
                {
                    string[] splDegTdc = str.Split(',');
                    channels.Channel1.TDCDegree = float.Parse(splDegTdc[0]) / 100;
                    channels.Channel2.TDCDegree = float.Parse(splDegTdc[1]) / 100;
                    channels.Channel3.TDCDegree = float.Parse(splDegTdc[2]) / 100;
                    channels.Channel4.TDCDegree = float.Parse(splDegTdc[3]) / 100;
                }
                if (record.values.TryGetValue("ChannelFlags", out str))
                {
                    string[] splFlags = str.Split(',');
                    channels.Channel1.Flags.Value = Convert.ToUInt32(splFlags[0], 16);
                    channels.Channel2.Flags.Value = Convert.ToUInt32(splFlags[1], 16);
                    channels.Channel3.Flags.Value = Convert.ToUInt32(splFlags[2], 16);
                    channels.Channel4.Flags.Value = Convert.ToUInt32(splFlags[3], 16);
                }
            }

            VR vr = new VR();
            // The VR block holds ten patterns, each filled from the same position in a ten-item
            // list. Unlike the pressure, CAN receive and network lists further down, these lists
            // have no length checks, so fewer than ten items throws IndexOutOfRangeException.
            vr.Size = 93;

            // Each VR key is looked up first with the Final prefix and then under its plain name,
            // one key at a time. A record may therefore mix the two: FinalVrFlags together with a
            // plain VrTimeout uses both. Only the flags pair sets isVR.
            if (record.values.TryGetValue("FinalVrFlags", out str) ||
                record.values.TryGetValue("VrFlags", out str))
            {
                isVR = true;
                vr.Flags.Value = Convert.ToUInt32(str, 16);
            }
            if (record.values.TryGetValue("FinalVrTriggerEdge", out str) ||
                record.values.TryGetValue("VrTriggerEdge", out str))
            {
                // The trigger edge byte is cast to VRTriggerEdge without checking that it is
                // defined.
                vr.InputTriggerEdge = (VRTriggerEdge)Byte.Parse(str);
            }
            if (record.values.TryGetValue("FinalVrDecayRate", out str) ||
                record.values.TryGetValue("VrDecayRate", out str))
            {
                vr.DecayRate = Byte.Parse(str);
            }
            if (record.values.TryGetValue("FinalVrSyncRetry", out str) ||
                record.values.TryGetValue("VrSyncRetry", out str))
            {
                vr.MaximumSyncRetryCount = Byte.Parse(str);
            }
            if (record.values.TryGetValue("FinalVrRpmMult", out str) ||
                record.values.TryGetValue("VrRpmMult", out str))
            {
                vr.RPMMultiplier = Byte.Parse(str);
            }
            if (record.values.TryGetValue("FinalVrTimeout", out str) ||
                record.values.TryGetValue("VrTimeout", out str))
            {
                vr.InputTimeout = Byte.Parse(str);
            }
            if (record.values.TryGetValue("FinalVrNumSections", out str) ||
                record.values.TryGetValue("VrNumSections", out str))
            {
                // The section count and each pattern's element count are single bytes, 0 to 255,
                // stored with no check against one another.
                vr.NumberOfSections = Byte.Parse(str);
            }
            if (record.values.TryGetValue("FinalVrNumElements", out str) ||
                record.values.TryGetValue("VrNumElements", out str))
            {
                string[] splNumElems = str.Split(',');
                vr.Pattern1.NumberOfElements = Byte.Parse(splNumElems[0]);
                vr.Pattern2.NumberOfElements = Byte.Parse(splNumElems[1]);
                vr.Pattern3.NumberOfElements = Byte.Parse(splNumElems[2]);
                vr.Pattern4.NumberOfElements = Byte.Parse(splNumElems[3]);
                vr.Pattern5.NumberOfElements = Byte.Parse(splNumElems[4]);
                vr.Pattern6.NumberOfElements = Byte.Parse(splNumElems[5]);
                vr.Pattern7.NumberOfElements = Byte.Parse(splNumElems[6]);
                vr.Pattern8.NumberOfElements = Byte.Parse(splNumElems[7]);
                vr.Pattern9.NumberOfElements = Byte.Parse(splNumElems[8]);
                vr.Pattern10.NumberOfElements = Byte.Parse(splNumElems[9]);
            }
            if (record.values.TryGetValue("FinalVrMinFilter", out str) ||
                record.values.TryGetValue("VrMinFilter", out str))
            {
                string[] splMinFilter = str.Split(',');
                vr.Pattern1.MaximumFilter = UInt16.Parse(splMinFilter[0]);
                vr.Pattern2.MaximumFilter = UInt16.Parse(splMinFilter[1]);
                vr.Pattern3.MaximumFilter = UInt16.Parse(splMinFilter[2]);
                vr.Pattern4.MaximumFilter = UInt16.Parse(splMinFilter[3]);
                vr.Pattern5.MaximumFilter = UInt16.Parse(splMinFilter[4]);
                vr.Pattern6.MaximumFilter = UInt16.Parse(splMinFilter[5]);
                vr.Pattern7.MaximumFilter = UInt16.Parse(splMinFilter[6]);
                vr.Pattern8.MaximumFilter = UInt16.Parse(splMinFilter[7]);
                vr.Pattern9.MaximumFilter = UInt16.Parse(splMinFilter[8]);
                vr.Pattern10.MaximumFilter = UInt16.Parse(splMinFilter[9]);
            }
            if (record.values.TryGetValue("FinalVrMaxFilter", out str) ||
                record.values.TryGetValue("VrMaxFilter", out str))
            {
                string[] splMaxFilt = str.Split(',');
                vr.Pattern1.MaximumFilter = UInt16.Parse(splMaxFilt[0]);
                vr.Pattern2.MaximumFilter = UInt16.Parse(splMaxFilt[1]);
                vr.Pattern3.MaximumFilter = UInt16.Parse(splMaxFilt[2]);
                vr.Pattern4.MaximumFilter = UInt16.Parse(splMaxFilt[3]);
                vr.Pattern5.MaximumFilter = UInt16.Parse(splMaxFilt[4]);
                vr.Pattern6.MaximumFilter = UInt16.Parse(splMaxFilt[5]);
                vr.Pattern7.MaximumFilter = UInt16.Parse(splMaxFilt[6]);
                vr.Pattern8.MaximumFilter = UInt16.Parse(splMaxFilt[7]);
                vr.Pattern9.MaximumFilter = UInt16.Parse(splMaxFilt[8]);
                vr.Pattern10.MaximumFilter = UInt16.Parse(splMaxFilt[9]);
            }
            if (record.values.TryGetValue("FinalVrDivider", out str) ||
                record.values.TryGetValue("VrDivider", out str))
            {
                string[] splDivider = str.Split(',');
                // Dividers are unsigned 16-bit values, one per pattern. All ten items must be
                // present.
                vr.Pattern1.Divider = UInt16.Parse(splDivider[0]);
                vr.Pattern2.Divider = UInt16.Parse(splDivider[1]);
                vr.Pattern3.Divider = UInt16.Parse(splDivider[2]);
                vr.Pattern4.Divider = UInt16.Parse(splDivider[3]);
                vr.Pattern5.Divider = UInt16.Parse(splDivider[4]);
                vr.Pattern6.Divider = UInt16.Parse(splDivider[5]);
                vr.Pattern7.Divider = UInt16.Parse(splDivider[6]);
                vr.Pattern8.Divider = UInt16.Parse(splDivider[7]);
                vr.Pattern9.Divider = UInt16.Parse(splDivider[8]);
                vr.Pattern10.Divider = UInt16.Parse(splDivider[9]);
            }
            if (record.values.TryGetValue("FinalVrPulseWidth", out str) ||
                record.values.TryGetValue("VrPulseWidth", out str))
            {
                // Output pulse width, offset and acceleration are plain 16-bit integers with no
                // scaling.
                vr.OutputPulseWidth = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("FinalVrMaxOffset", out str) ||
                record.values.TryGetValue("VrMaxOffset", out str))
            {
                vr.OutputMaximumOffset = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("FinalVrMaxAccel", out str) ||
                record.values.TryGetValue("VrMaxAccel", out str))
            {
                vr.OutputMaximumAccel = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("FinalVrBiasLevel", out str) ||
                record.values.TryGetValue("VrBiasLevel", out str))
            {
                // Bias and trigger levels are multiplied by 5/255 to get the stored value: 255
                // gives 5.0 and 128 gives about 2.51. float.Parse places no upper limit on the
                // input, so 300 gives about 5.88.
                vr.BiasVoltage = float.Parse(str) * (5 / 255f);
            }
            if (record.values.TryGetValue("FinalVrTriggerLevel", out str) ||
                record.values.TryGetValue("VrTriggerLevel", out str))
            {
                vr.ThresholdVoltage = float.Parse(str) * (5 / 255f);
            }
            // The feature address table is always added. Its flags use Convert.ToInt32 with base
            // 16, which reads eight hex digits as a two's-complement pattern. 80000000 gives
            // -2147483648 instead of throwing, FFFFFFFF gives -1, and nine digits throw
            // OverflowException.
            FeatureAddressTable FeatureTable = new FeatureAddressTable();
            FeatureTable.Size = 44;
            if (record.values.TryGetValue("FeatureFlags", out str))
            {
                FeatureTable.Flags.Value = Convert.ToInt32(str, 16);
            }

            // MapSwitchDigitalInput is the map switch's trigger key. The trigger state, filter
            // time and map position are parsed only to fill the block.
            MapSwitch mapSwitch = new MapSwitch();
            mapSwitch.Size = 9;
            if (record.values.TryGetValue("MapSwitchDigitalInput", out str))
            {
                isMapSwitch = true;
                mapSwitch.InputChannel = (DigitalProcessorChannel)Byte.Parse(str);
            }
            if (record.values.TryGetValue("MapSwitchTriggerState", out str))
            {
                mapSwitch.TriggerState = (DigitalState)Byte.Parse(str);
            }
            if (record.values.TryGetValue("MapSwitchFilterTime", out str))
            {
                mapSwitch.FilterTime = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("MapSwitchPosition", out str))
            {
                mapSwitch.MapPosition = Byte.Parse(str);
            }

            QuickShift quickShift = new QuickShift();
            quickShift.Size = 35;
            if (record.values.TryGetValue("QuickShiftDigitalInput", out str))
            {
                isQuickShift = true;
                // The input channel byte is cast to DigitalProcessorChannel, the same enum used
                // for the other switch inputs in this method.
                quickShift.InputChannel = (DigitalProcessorChannel)Byte.Parse(str);
            }
            if (record.values.TryGetValue("QuickShiftTriggerEdge", out str))
            {
                quickShift.TriggerEdge = (DigitalEdge)Byte.Parse(str);
            }
            if (record.values.TryGetValue("QuickShiftMode", out str))
            {
                quickShift.Mode = (QuickShiftMode)Byte.Parse(str);
            }
            if (record.values.TryGetValue("QuickShiftMinRpm", out str))
            {
                quickShift.MinimumRPM = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("QuickShiftFilterTime", out str))
            {
                quickShift.FilterTime = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("QuickShiftKillTime", out str))
            {
                string[] splkills = str.Split(',');
                // Kill times are given in thousandths, so 75 becomes 0.075. Exactly five leading
                // items are needed, one for each shift from 1-2 up to 5-6.
                quickShift.KillTimeShift1to2 = float.Parse(splkills[0]) / 1000;
                quickShift.KillTimeShift2to3 = float.Parse(splkills[1]) / 1000;
                quickShift.KillTimeShift3to4 = float.Parse(splkills[2]) / 1000;
                quickShift.KillTimeShift4to5 = float.Parse(splkills[3]) / 1000;
                quickShift.KillTimeShift5to6 = float.Parse(splkills[4]) / 1000;
            }
            if (record.values.TryGetValue("QuickShiftChannelMode", out str))
            {
                string[] splChanMode = str.Split(',');
                // Four channel modes are taken from the first four items and cast to
                // QuickShiftChannelMode without checking that they are defined.
                quickShift.ChannelMode1 = (QuickShiftChannelMode)Byte.Parse(splChanMode[0]);
                quickShift.ChannelMode2 = (QuickShiftChannelMode)Byte.Parse(splChanMode[1]);
                quickShift.ChannelMode3 = (QuickShiftChannelMode)Byte.Parse(splChanMode[2]);
                quickShift.ChannelMode4 = (QuickShiftChannelMode)Byte.Parse(splChanMode[3]);

            }

            RevLimiter revLimiter = new RevLimiter();
            revLimiter.Size = 18;
            // RevLimitRpm is the rev limiter's trigger key. The shared RPM limit is unsigned
            // 16-bit, so 65535 is the largest value accepted.
            if (record.values.TryGetValue("RevLimitRpm", out str))
            {
                isRevLimit = true;
                revLimiter.RPM = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("RevLimitMode", out str))
            {
                string[] splMode = str.Split(',');
                // A limiter channel is enabled only where its item equals 1. Four items are
                // required.
                revLimiter.RevLimiter1.Enabled = Byte.Parse(splMode[0]) == 1;
                revLimiter.RevLimiter2.Enabled = Byte.Parse(splMode[1]) == 1;
                revLimiter.RevLimiter3.Enabled = Byte.Parse(splMode[2]) == 1;
                revLimiter.RevLimiter4.Enabled = Byte.Parse(splMode[3]) == 1;
            }
            if (record.values.TryGetValue("RevLimitRpmOffset", out str))
            {
                string[] splRpmOffset = str.Split(',');
                // Each channel gets an unsigned 16-bit RPM offset. A negative offset throws
                // OverflowException.
                revLimiter.RevLimiter1.ChannelRPMOffset = UInt16.Parse(splRpmOffset[0]);
                revLimiter.RevLimiter2.ChannelRPMOffset = UInt16.Parse(splRpmOffset[1]);
                revLimiter.RevLimiter3.ChannelRPMOffset = UInt16.Parse(splRpmOffset[2]);
                revLimiter.RevLimiter4.ChannelRPMOffset = UInt16.Parse(splRpmOffset[3]);
            }

            RevXtend revXtend = new RevXtend();
            revXtend.Size = 45;
            // RevExtendFlags is the trigger key and is parsed as hex into a 32-bit value.
            if (record.values.TryGetValue("RevExtendFlags", out str))
            {
                isRevX = true;
                revXtend.Flags.Value = Convert.ToUInt32(str, 16);
            }
            if (record.values.TryGetValue("RevExtendHysteresis", out str))
            {
                revXtend.HysteresisRPM = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("RevExtendVrHysteresis", out str))
            {
                revXtend.VRHysteresisRPM = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("RevExtendTakeoverRpm", out str))
            {
                revXtend.TakeoverRPM = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("RevExtendFuelScalar", out str))
            {
                // The fuel scalar is a signed byte, -128 to 127.
                revXtend.FuelScalar = SByte.Parse(str);
            }
            if (record.values.TryGetValue("RevExtendTps", out str))
            {
                string[] splTps = str.Split(',');
                // Ten fuel-correction points take their throttle position from RevExtendTps and
                // their factor from RevExtendFactor, matched by position. Neither list is scaled
                // and each needs ten items.
                revXtend.FuelCorrection1.ThrottlePosition = UInt16.Parse(splTps[0]);
                revXtend.FuelCorrection2.ThrottlePosition = UInt16.Parse(splTps[1]);
                revXtend.FuelCorrection3.ThrottlePosition = UInt16.Parse(splTps[2]);
                revXtend.FuelCorrection4.ThrottlePosition = UInt16.Parse(splTps[3]);
                revXtend.FuelCorrection5.ThrottlePosition = UInt16.Parse(splTps[4]);
                revXtend.FuelCorrection6.ThrottlePosition = UInt16.Parse(splTps[5]);
                revXtend.FuelCorrection7.ThrottlePosition = UInt16.Parse(splTps[6]);
                revXtend.FuelCorrection8.ThrottlePosition = UInt16.Parse(splTps[7]);
                revXtend.FuelCorrection9.ThrottlePosition = UInt16.Parse(splTps[8]);
                revXtend.FuelCorrection10.ThrottlePosition = UInt16.Parse(splTps[9]);
            }
            if (record.values.TryGetValue("RevExtendFactor", out str))
            {
                string[] splFactor = str.Split(',');
                revXtend.FuelCorrection1.Factor = Byte.Parse(splFactor[0]);
                revXtend.FuelCorrection2.Factor = Byte.Parse(splFactor[1]);
                revXtend.FuelCorrection3.Factor = Byte.Parse(splFactor[2]);
                revXtend.FuelCorrection4.Factor = Byte.Parse(splFactor[3]);
                revXtend.FuelCorrection5.Factor = Byte.Parse(splFactor[4]);
                revXtend.FuelCorrection6.Factor = Byte.Parse(splFactor[5]);
                revXtend.FuelCorrection7.Factor = Byte.Parse(splFactor[6]);
                revXtend.FuelCorrection8.Factor = Byte.Parse(splFactor[7]);
                revXtend.FuelCorrection9.Factor = Byte.Parse(splFactor[8]);
                revXtend.FuelCorrection10.Factor = Byte.Parse(splFactor[9]);
            }

            StartFuel startFuel = new StartFuel();
            startFuel.Size = 41;
            // StartFuelMode is the start fuel block's trigger key. The mode byte is cast to
            // StartFuelMode without checking that it is defined.
            if (record.values.TryGetValue("StartFuelMode", out str))
            {
                isStartFuel = true;
                startFuel.Mode = (StartFuelMode)Byte.Parse(str);
            }
            if (record.values.TryGetValue("StartFuelTime", out str))
            {
                // Time is given in thousandths, so 2500 becomes 2.5.
                startFuel.Time = float.Parse(str) / 1000;
            }
            if (record.values.TryGetValue("StartFuelAdjustment", out str))
            {
                startFuel.Adjustment = SByte.Parse(str);
            }
            if (record.values.TryGetValue("StartFuelTemp", out str))
            {
                string[] splTemp = str.Split(',');
                // Ten temperature points in tenths: 850 becomes 85.0 and -100 becomes -10.0.
                // StartFuelTrim's items pair with these by position, one signed-byte adjustment
                // per point.
                startFuel.EngineTemperature1.Temperature = float.Parse(splTemp[0]) / 10;
                startFuel.EngineTemperature2.Temperature = float.Parse(splTemp[1]) / 10;
                startFuel.EngineTemperature3.Temperature = float.Parse(splTemp[2]) / 10;
                startFuel.EngineTemperature4.Temperature = float.Parse(splTemp[3]) / 10;
                startFuel.EngineTemperature5.Temperature = float.Parse(splTemp[4]) / 10;
                startFuel.EngineTemperature6.Temperature = float.Parse(splTemp[5]) / 10;
                startFuel.EngineTemperature7.Temperature = float.Parse(splTemp[6]) / 10;
                startFuel.EngineTemperature8.Temperature = float.Parse(splTemp[7]) / 10;
                startFuel.EngineTemperature9.Temperature = float.Parse(splTemp[8]) / 10;
                startFuel.EngineTemperature10.Temperature = float.Parse(splTemp[9]) / 10;
            }
            if (record.values.TryGetValue("StartFuelTrim", out str))
            {
                string[] splTrim = str.Split(',');
                startFuel.EngineTemperature1.Adjustment = SByte.Parse(splTrim[0]);
                startFuel.EngineTemperature2.Adjustment = SByte.Parse(splTrim[1]);
                startFuel.EngineTemperature3.Adjustment = SByte.Parse(splTrim[2]);
                startFuel.EngineTemperature4.Adjustment = SByte.Parse(splTrim[3]);
                startFuel.EngineTemperature5.Adjustment = SByte.Parse(splTrim[4]);
                startFuel.EngineTemperature6.Adjustment = SByte.Parse(splTrim[5]);
                startFuel.EngineTemperature7.Adjustment = SByte.Parse(splTrim[6]);
                startFuel.EngineTemperature8.Adjustment = SByte.Parse(splTrim[7]);
                startFuel.EngineTemperature9.Adjustment = SByte.Parse(splTrim[8]);
                startFuel.EngineTemperature10.Adjustment = SByte.Parse(splTrim[9]);
            }

            AccelPump accelPump = new AccelPump();
            accelPump.Size = 10;
            if (record.values.TryGetValue("AccelPumpMode", out str))
            {
                isAccelPump = true;
                // AccelPumpMode is the trigger key. It is parsed as a full Int32 before the cast,
                // so any integer is accepted whether or not AccelPumpMode defines it.
                accelPump.Mode = (AccelPumpMode)Int32.Parse(str);
            }
            if (record.values.TryGetValue("AccelPumpTriggerRoc", out str))
            {
                // The rate-of-change trigger is stored exactly as parsed, with no scaling.
                accelPump.RateOfChangeTrigger = float.Parse(str);
            }
            if (record.values.TryGetValue("AccelPumpNumRevs", out str))
            {
                accelPump.Duration = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("AccelPumpNumRevs", out str))
            {
                accelPump.Duration = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("AccelPumpAdjustment", out str))
            {
                // The adjustment is a signed byte, so values from -128 to 127 are allowed.
                accelPump.Adjustment = SByte.Parse(str);
            }
            AutoTune autoTune = new AutoTune();
            autoTune.Size = 46;
            if (record.values.TryGetValue("AutoTuneFlags", out str))
            {
                isAutoTune = true;
                // AutoTuneFlags is the trigger key. Like the feature flags it goes through
                // Convert.ToInt32 with base 16, so eight hex digits with the top bit set give a
                // negative number.
                autoTune.Flags.Value = Convert.ToInt32(str, 16);
            }
            if (record.values.TryGetValue("AutoTuneControlRate", out str))
            {
                autoTune.ClosedLoopRate = Byte.Parse(str);
            }
            if (record.values.TryGetValue("AutoTuneMinRate", out str))
            {
                autoTune.MinimumClosedLoopRate = Byte.Parse(str);
            }
            if (record.values.TryGetValue("AutoTuneEngineRunTime", out str))
            {
                // Run time is given in thousandths (30000 becomes 30) and temperature in tenths
                // (800 becomes 80).
                autoTune.EngineRunTime = float.Parse(str) / 1000;
            }
            if (record.values.TryGetValue("AutoTuneEngineTemp", out str))
            {
                autoTune.EngineTemperature = float.Parse(str) / 10;
            }
            if (record.values.TryGetValue("AutoTuneMaxEnrichment", out str))
            {
                // Enrichment and enleanment limits are signed bytes stored unscaled, unlike the
                // Device block's limits, which are divided by 100.
                autoTune.MaximumFuelEnrichment = SByte.Parse(str);
            }
            if (record.values.TryGetValue("AutoTuneMaxEnleanment", out str))
            {
                autoTune.MaximumFuelEnleanment = SByte.Parse(str);
            }
            if (record.values.TryGetValue("AutoTuneMaxTargerAfr", out str))
            {
                // AFR limits are given in tenths, so 147 becomes 14.7. The minimum and maximum are
                // not compared, so a record can store a minimum above its maximum.
                autoTune.MaximumTargetAFR = float.Parse(str) / 10;
            }
            if (record.values.TryGetValue("AutoTuneMinTargetAfr", out str))
            {
                autoTune.MinimumTargetAFR = float.Parse(str) / 10;
            }
            if (record.values.TryGetValue("AutoTuneMaxSampleAfr", out str))
            {
                autoTune.MaximumSampleAFR = float.Parse(str) / 10;
            }
            if (record.values.TryGetValue("AutoTuneMinSampleAfr", out str))
            {
                autoTune.MinimumSampleAFR = float.Parse(str) / 10;
            }
            if (record.values.TryGetValue("AutoTuneMaxAccel", out str))
            {
                // Throttle rate limits are in tenths and the filter time in thousandths: 50
                // becomes 5.0 and 200 becomes 0.2.
                autoTune.TPSFilter.MaximumPositiveRateOfChange = float.Parse(str) / 10;
            }
            if (record.values.TryGetValue("AutoTuneMaxDecel", out str))
            {
                autoTune.TPSFilter.MaximumNegativeRateOfChange = float.Parse(str) / 10;
            }
            if (record.values.TryGetValue("AutoTuneTpsTime", out str))
            {
                autoTune.TPSFilter.Time = float.Parse(str) / 1000;
            }
            if (record.values.TryGetValue("AutoTuneEnrichMinIntStep", out str))
            {
                // Integrator steps, thresholds and slopes are single bytes with no scaling. The
                // enrichment and enleanment groups read separate keys.
                autoTune.EnrichmentAggressiveness.MinimumIntegratorStepSize = Byte.Parse(str);
            }
            if (record.values.TryGetValue("AutoTuneEnrichMaxIntStep", out str))
            {
                autoTune.EnrichmentAggressiveness.MaximumIntegratorStepSize = Byte.Parse(str);
            }
            if (record.values.TryGetValue("AutoTuneEnrichThreshold", out str))
            {
                autoTune.EnrichmentAggressiveness.Threshold = Byte.Parse(str);
            }
            if (record.values.TryGetValue("AutoTuneEnrichSlope", out str))
            {
                autoTune.EnrichmentAggressiveness.Slope = Byte.Parse(str);
            }
            if (record.values.TryGetValue("AutoTuneEnleanMinIntStep", out str))
            {
                autoTune.EnleanmentAggressiveness.MinimumIntegratorStepSize = Byte.Parse(str);
            }
            if (record.values.TryGetValue("AutoTuneEnleanMaxIntStep", out str))
            {
                autoTune.EnleanmentAggressiveness.MaximumIntegratorStepSize = Byte.Parse(str);
            }
            if (record.values.TryGetValue("AutoTuneEnleanThreshold", out str))
            {
                autoTune.EnleanmentAggressiveness.Threshold = Byte.Parse(str);
            }
            if (record.values.TryGetValue("AutoTuneEnleanSlope", out str))
            {
                autoTune.EnleanmentAggressiveness.Slope = Byte.Parse(str);
            }
            // The sensor-check RPM and TPS ranges are unsigned 16-bit values; the percent trigger
            // and check values are bytes.
            if (record.values.TryGetValue("AutoTuneRpmRange", out str))
            {
                autoTune.SensorCheck.RPMRange = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("AutoTuneTpsRange", out str))
            {
                autoTune.SensorCheck.TPSRange = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("AutoTunePercentAdj", out str))
            {
                autoTune.SensorCheck.AdjustmentTrigger = Byte.Parse(str);
            }
            if (record.values.TryGetValue("AutoTunePercentCorr", out str))
            {
                autoTune.SensorCheck.AdjustmentCheck = Byte.Parse(str);
            }
            if (record.values.TryGetValue("AutoTuneDigitalInput", out str))
            {
                // The hardware switch's input channel, trigger state and filter time use the same
                // types as the other switch inputs in this method.
                autoTune.HardwareSwitch.InputChannel = (DigitalProcessorChannel)(Byte.Parse(str));
            }
            if (record.values.TryGetValue("AutoTuneState", out str))
            {
                autoTune.HardwareSwitch.TriggerState = (DigitalState)(Byte.Parse(str));
            }
            if (record.values.TryGetValue("AutoTuneSwitchTime", out str))
            {
                autoTune.HardwareSwitch.FilterTime = UInt16.Parse(str);
            }

            Tps tps = new Tps();
            tps.Size = 52;
            // TpsMode is the TPS block's trigger key.
            if (record.values.TryGetValue("TpsMode", out str))
            {
                isTps = true;
                tps.Mode = (TPSMode)(Byte.Parse(str));
            }
            if (record.values.TryGetValue("TpsAdcChannel", out str))
            {
                tps.AnalogChannel = (AnalogProcessorChannel)(Byte.Parse(str));
            }
            if (record.values.TryGetValue("TpsSampleRate", out str))
            {
                tps.SampleInterval = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("TpsAverageCount", out str))
            {
                tps.AverageCount = Byte.Parse(str);
            }
            if (record.values.TryGetValue("TpsRocRate", out str))
            {
                tps.RateOfChangeInterval = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("TpsTableSize", out str))
            {
                // NumTranslations comes only from TpsTableSize and is never compared with the
                // lists. TpsVolts and TpsPercent must each still hold ten items, whatever table
                // size is declared.
                tps.NumTranslations = Byte.Parse(str);
            }
            if (record.values.TryGetValue("TpsVolts", out str))
            {
                string[] splVolt = str.Split(',');
                // Translation voltages are in thousandths (4500 becomes 4.5) and TPS values in
                // tenths (1000 becomes 100.0). Each voltage is paired with the percent at the same
                // position.
                tps.TPSTranslation1.Voltage = float.Parse(splVolt[0]) / 1000;
                tps.TPSTranslation2.Voltage = float.Parse(splVolt[1]) / 1000;
                tps.TPSTranslation3.Voltage = float.Parse(splVolt[2]) / 1000;
                tps.TPSTranslation4.Voltage = float.Parse(splVolt[3]) / 1000;
                tps.TPSTranslation5.Voltage = float.Parse(splVolt[4]) / 1000;
                tps.TPSTranslation6.Voltage = float.Parse(splVolt[5]) / 1000;
                tps.TPSTranslation7.Voltage = float.Parse(splVolt[6]) / 1000;
                tps.TPSTranslation8.Voltage = float.Parse(splVolt[7]) / 1000;
                tps.TPSTranslation9.Voltage = float.Parse(splVolt[8]) / 1000;
                tps.TPSTranslation10.Voltage = float.Parse(splVolt[9]) / 1000;
            }
            if (record.values.TryGetValue("TpsPercent", out str))
            {
                string[] splPercent = str.Split(',');
                tps.TPSTranslation1.TPS = float.Parse(splPercent[0]) / 10;
                tps.TPSTranslation2.TPS = float.Parse(splPercent[1]) / 10;
                tps.TPSTranslation3.TPS = float.Parse(splPercent[2]) / 10;
                tps.TPSTranslation4.TPS = float.Parse(splPercent[3]) / 10;
                tps.TPSTranslation5.TPS = float.Parse(splPercent[4]) / 10;
                tps.TPSTranslation6.TPS = float.Parse(splPercent[5]) / 10;
                tps.TPSTranslation7.TPS = float.Parse(splPercent[6]) / 10;
                tps.TPSTranslation8.TPS = float.Parse(splPercent[7]) / 10;
                tps.TPSTranslation9.TPS = float.Parse(splPercent[8]) / 10;
                tps.TPSTranslation10.TPS = float.Parse(splPercent[9]) / 10;
            }

            SpeedGear speedGear = new SpeedGear();
            speedGear.Size = 95;
            if (record.values.TryGetValue("SpeedMode", out str))
            {
                isSpeedGear = true;
                // SpeedMode is the trigger key, and the block is enabled only when its value
                // equals 1. Any other number still causes the block to be added, with Enabled
                // false.
                speedGear.Enabled = Byte.Parse(str) == 1;
            }
            if (record.values.TryGetValue("SpeedTrigger", out str))
            {
                speedGear.InputTriggerEdge = (SpeedTriggerEdge)(Byte.Parse(str));
            }
            if (record.values.TryGetValue("SpeedPulsesPerDistance", out str))
            {
                // Pulses per distance is unsigned 32-bit. The timeout and sample rates are
                // unsigned 16-bit, and the average counts are bytes.
                speedGear.PulsesPerDistance = UInt32.Parse(str);
            }
            if (record.values.TryGetValue("SpeedZeroTimeout", out str))
            {
                speedGear.Timeout = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("SpeedSampleRate", out str))
            {
                speedGear.SpeedSampleRate = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("SpeedHwAverage", out str))
            {
                speedGear.HardwareAverageCount = Byte.Parse(str);
            }
            if (record.values.TryGetValue("SpeedSwAverage", out str))
            {
                speedGear.AverageCount = Byte.Parse(str);
            }
            if (record.values.TryGetValue("GearMode", out str))
            {
                // GearMode is cast to the GearMode enum without checking that it is defined.
                speedGear.Mode = (GearMode)(Byte.Parse(str));
            }
            if (record.values.TryGetValue("GearStabilityTime", out str))
            {
                speedGear.StabilityTime = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("GearSampleRate", out str))
            {
                speedGear.GearSampleRate = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("GearAdcChannel", out str))
            {
                speedGear.ADCChannel = (AnalogProcessorChannel)(Byte.Parse(str));
            }
            if (record.values.TryGetValue("GearAverageCount", out str))
            {
                speedGear.ADCAverageCount = Byte.Parse(str);
            }
            if (record.values.TryGetValue("GearLowerRatio", out str))
            {
                string[] splLower = str.Split(',');
                // Six gear ratio bands: the lower and upper bounds come from separate lists in
                // thousandths, so 2650 becomes 2.65. Each list needs six items.
                speedGear.RatioTranslation1.Lower = float.Parse(splLower[0]) / 1000;
                speedGear.RatioTranslation2.Lower = float.Parse(splLower[1]) / 1000;
                speedGear.RatioTranslation3.Lower = float.Parse(splLower[2]) / 1000;
                speedGear.RatioTranslation4.Lower = float.Parse(splLower[3]) / 1000;
                speedGear.RatioTranslation5.Lower = float.Parse(splLower[4]) / 1000;
                speedGear.RatioTranslation6.Lower = float.Parse(splLower[5]) / 1000;
            }
            if (record.values.TryGetValue("GearUpperRatio", out str))
            {
                string[] splUpper = str.Split(',');
                speedGear.RatioTranslation1.Upper = float.Parse(splUpper[0]) / 1000;
                speedGear.RatioTranslation2.Upper = float.Parse(splUpper[1]) / 1000;
                speedGear.RatioTranslation3.Upper = float.Parse(splUpper[2]) / 1000;
                speedGear.RatioTranslation4.Upper = float.Parse(splUpper[3]) / 1000;
                speedGear.RatioTranslation5.Upper = float.Parse(splUpper[4]) / 1000;
                speedGear.RatioTranslation6.Upper = float.Parse(splUpper[5]) / 1000;
            }
            if (record.values.TryGetValue("GearLowerVolt", out str))
            {
                string[] splLower = str.Split(',');
                // The voltage bands use the same six-item, thousandths layout as the ratio bands,
                // so 1250 becomes 1.25.
                speedGear.VoltageTranslation1.Lower = float.Parse(splLower[0]) / 1000;
                speedGear.VoltageTranslation2.Lower = float.Parse(splLower[1]) / 1000;
                speedGear.VoltageTranslation3.Lower = float.Parse(splLower[2]) / 1000;
                speedGear.VoltageTranslation4.Lower = float.Parse(splLower[3]) / 1000;
                speedGear.VoltageTranslation5.Lower = float.Parse(splLower[4]) / 1000;
                speedGear.VoltageTranslation6.Lower = float.Parse(splLower[5]) / 1000;
            }
            if (record.values.TryGetValue("GearUpperVolt", out str))
            {
                string[] splUpper = str.Split(',');
                speedGear.VoltageTranslation1.Upper = float.Parse(splUpper[0]) / 1000;
                speedGear.VoltageTranslation2.Upper = float.Parse(splUpper[1]) / 1000;
                speedGear.VoltageTranslation3.Upper = float.Parse(splUpper[2]) / 1000;
                speedGear.VoltageTranslation4.Upper = float.Parse(splUpper[3]) / 1000;
                speedGear.VoltageTranslation5.Upper = float.Parse(splUpper[4]) / 1000;
                speedGear.VoltageTranslation6.Upper = float.Parse(splUpper[5]) / 1000;
            }

            Pressure pressure = new Pressure();
            pressure.Size = 100;
            // PressureNumSensors takes priority. PressureMode is read only when PressureNumSensors
            // is absent, and then it also sets sensor one's enable value and fixes NumSensors at
            // 1. Either key sets isPressure.
            if (record.values.TryGetValue("PressureNumSensors", out str))
            {
                isPressure = true;
                pressure.NumSensors = UInt32.Parse(str);
            }
            else if (record.values.TryGetValue("PressureMode", out str))
            {
                isPressure = true;
                pressure.Pressure1.PressureEnable = (PressureEnable)Byte.Parse(str);
                pressure.NumSensors = 1;
            }
            if (record.values.TryGetValue("PressureFlagsId", out str))
            {
                // The per-sensor lists hold one or two items: the first goes to Pressure1, a
                // second one, if present, to Pressure2, and any further items are ignored. An
                // empty value still splits into one empty item, which Byte.Parse rejects.
                String[] sp = str.Split(',');
                pressure.Pressure1.PressureId = (PressureID)Byte.Parse(sp[0]);
                if (sp.Length > 1) pressure.Pressure2.PressureId = (PressureID)Byte.Parse(sp[1]);
            }
            if (record.values.TryGetValue("PressureFlagsType", out str))
            {
                String[] sp = str.Split(',');
                pressure.Pressure1.PressureType = (PressureType)Byte.Parse(sp[0]);
                if (sp.Length > 1) pressure.Pressure2.PressureType = (PressureType)Byte.Parse(sp[1]);
            }
            if (record.values.TryGetValue("PressureFlagsEnable", out str))
            {
                String[] sp = str.Split(',');
                // This runs after the PressureMode branch. When a record has both PressureMode and
                // PressureFlagsEnable, Pressure1's enable value ends up as the first
                // PressureFlagsEnable item.
                pressure.Pressure1.PressureEnable = (PressureEnable)Byte.Parse(sp[0]);
                if (sp.Length > 1) pressure.Pressure2.PressureEnable = (PressureEnable)Byte.Parse(sp[1]);
            }
            if (record.values.TryGetValue("PressureAdcChannel", out str))
            {
                String[] sp = str.Split(',');
                pressure.Pressure1.ADCChannel = (AnalogProcessorChannel)Byte.Parse(sp[0]);
                if (sp.Length > 1) pressure.Pressure2.ADCChannel = (AnalogProcessorChannel)Byte.Parse(sp[1]);
            }
            if (record.values.TryGetValue("PressureSampleRate", out str))
            {
                String[] sp = str.Split(',');
                pressure.Pressure1.SampleRate = UInt16.Parse(sp[0]);
                if (sp.Length > 1) pressure.Pressure2.SampleRate = UInt16.Parse(sp[1]);
            }
            if (record.values.TryGetValue("PressureAverageCount", out str))
            {
                String[] sp = str.Split(',');
                pressure.Pressure1.ADCAverageCount = Byte.Parse(sp[0]);
                if (sp.Length > 1) pressure.Pressure2.ADCAverageCount = Byte.Parse(sp[1]);
            }
            if (record.values.TryGetValue("PressureTableSize", out str))
            {
                String[] sp = str.Split(',');
                pressure.Pressure1.NumTranslations = Byte.Parse(sp[0]);
                if (sp.Length > 1) pressure.Pressure2.NumTranslations = Byte.Parse(sp[1]);
            }
            if (record.values.TryGetValue("PressureVoltage", out str))
            {
                // One flat list covers both sensors. Items 1 to 10 go to Pressure1's translations
                // 1 to 10, and items 11 and 12 go to Pressure2's translations 1 and 2. A 12-item
                // list fills all twelve; an 11-item list stops after Pressure2's first
                // translation. Voltages are in thousandths.
                String[] sp = str.Split(',');
                pressure.Pressure1.Translation1.Voltage = float.Parse(sp[0]) / 1000;
                if (sp.Length > 1) pressure.Pressure1.Translation2.Voltage = float.Parse(sp[1]) / 1000;
                if (sp.Length > 2) pressure.Pressure1.Translation3.Voltage = float.Parse(sp[2]) / 1000;
                if (sp.Length > 3) pressure.Pressure1.Translation4.Voltage = float.Parse(sp[3]) / 1000;
                if (sp.Length > 4) pressure.Pressure1.Translation5.Voltage = float.Parse(sp[4]) / 1000;
                if (sp.Length > 5) pressure.Pressure1.Translation6.Voltage = float.Parse(sp[5]) / 1000;
                if (sp.Length > 6) pressure.Pressure1.Translation7.Voltage = float.Parse(sp[6]) / 1000;
                if (sp.Length > 7) pressure.Pressure1.Translation8.Voltage = float.Parse(sp[7]) / 1000;
                if (sp.Length > 8) pressure.Pressure1.Translation9.Voltage = float.Parse(sp[8]) / 1000;
                if (sp.Length > 9) pressure.Pressure1.Translation10.Voltage = float.Parse(sp[9]) / 1000;

                if (sp.Length > 10) pressure.Pressure2.Translation1.Voltage = float.Parse(sp[10]) / 1000;
                if (sp.Length > 11) pressure.Pressure2.Translation2.Voltage = float.Parse(sp[11]) / 1000;
            }
            if (record.values.TryGetValue("PressureValue", out str))
            {
                String[] sp = str.Split(',');
                // Pressures are in hundredths, so 10132 becomes 101.32. They map to the same
                // positions as the voltage list, so its twelve-slot layout applies here too.
                pressure.Pressure1.Translation1.Pressure = float.Parse(sp[0]) / 100;
                if (sp.Length > 1) pressure.Pressure1.Translation2.Pressure = float.Parse(sp[1]) / 100;
                if (sp.Length > 2) pressure.Pressure1.Translation3.Pressure = float.Parse(sp[2]) / 100;
                if (sp.Length > 3) pressure.Pressure1.Translation4.Pressure = float.Parse(sp[3]) / 100;
                if (sp.Length > 4) pressure.Pressure1.Translation5.Pressure = float.Parse(sp[4]) / 100;
                if (sp.Length > 5) pressure.Pressure1.Translation6.Pressure = float.Parse(sp[5]) / 100;
                if (sp.Length > 6) pressure.Pressure1.Translation7.Pressure = float.Parse(sp[6]) / 100;
                if (sp.Length > 7) pressure.Pressure1.Translation8.Pressure = float.Parse(sp[7]) / 100;
                if (sp.Length > 8) pressure.Pressure1.Translation9.Pressure = float.Parse(sp[8]) / 100;
                if (sp.Length > 9) pressure.Pressure1.Translation10.Pressure = float.Parse(sp[9]) / 100;

                if (sp.Length > 10) pressure.Pressure2.Translation1.Pressure = float.Parse(sp[10]) / 100;
                if (sp.Length > 11) pressure.Pressure2.Translation2.Pressure = float.Parse(sp[11]) / 100;
            }

            SystemVoltage systemVoltage = new SystemVoltage();
            systemVoltage.Size = 9;
            if (record.values.TryGetValue("VoltageMode", out str))
            {
                isSysVolt = true;
                systemVoltage.Enabled = Byte.Parse(str) == 0;
            }
            if (record.values.TryGetValue("VoltageAdcChannel", out str))
            {
                // The ADC channel byte is cast to AnalogProcessorChannel. The sample rate is
                // unsigned 16-bit and the average count a byte.
                systemVoltage.ADCChannel = (AnalogProcessorChannel)(Byte.Parse(str));
            }
            if (record.values.TryGetValue("VoltageSampleRate", out str))
            {
                systemVoltage.SampleRate = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("VoltageAverageCount", out str))
            {
                systemVoltage.ADCAverageCount = Byte.Parse(str);
            }

            EngineTemperature engineTemperature = new EngineTemperature();
            engineTemperature.Size = 50;
            // EngineTempMode is the trigger key and is cast to EngineTempMode without checking
            // that it is defined.
            if (record.values.TryGetValue("EngineTempMode", out str))
            {
                isEngTemp = true;
                engineTemperature.Mode = (EngineTempMode)(Byte.Parse(str));
            }
            if (record.values.TryGetValue("EngineTempAdcChannel", out str))
            {
                engineTemperature.ADCChannel = (AnalogProcessorChannel)(Byte.Parse(str));
            }
            if (record.values.TryGetValue("EngineTempSampleRate", out str))
            {
                engineTemperature.SampleRate = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("EngineTempAverageCount", out str))
            {
                engineTemperature.ADCAverageCount = Byte.Parse(str);
            }
            if (record.values.TryGetValue("EngineTempTableSize", out str))
            {
                engineTemperature.NumTranslations = Byte.Parse(str);
            }
            if (record.values.TryGetValue("EngineTempVoltage", out str))
            {
                string[] splT = str.Split(',');
                // Every item is guarded by length, so a list shorter than ten fills only the
                // leading translations and leaves the rest at their defaults. An empty value still
                // yields one empty item, which float.Parse rejects. Voltages are in thousandths.
                if (splT.Length > 0) engineTemperature.Translation1.Voltage = float.Parse(splT[0]) / 1000;
                if (splT.Length > 1) engineTemperature.Translation2.Voltage = float.Parse(splT[1]) / 1000;
                if (splT.Length > 2) engineTemperature.Translation3.Voltage = float.Parse(splT[2]) / 1000;
                if (splT.Length > 3) engineTemperature.Translation4.Voltage = float.Parse(splT[3]) / 1000;
                if (splT.Length > 4) engineTemperature.Translation5.Voltage = float.Parse(splT[4]) / 1000;
                if (splT.Length > 5) engineTemperature.Translation6.Voltage = float.Parse(splT[5]) / 1000;
                if (splT.Length > 6) engineTemperature.Translation7.Voltage = float.Parse(splT[6]) / 1000;
                if (splT.Length > 7) engineTemperature.Translation8.Voltage = float.Parse(splT[7]) / 1000;
                if (splT.Length > 8) engineTemperature.Translation9.Voltage = float.Parse(splT[8]) / 1000;
                if (splT.Length > 9) engineTemperature.Translation10.Voltage = float.Parse(splT[9]) / 1000;
            }
            if (record.values.TryGetValue("EngineTempValue", out str))
            {
                string[] splT = str.Split(',');
                // Temperatures are in tenths, so 250 becomes 25.0. They pair by position with the
                // voltage list, under the same length guards.
                if (splT.Length > 0) engineTemperature.Translation1.Temp = float.Parse(splT[0]) / 10;
                if (splT.Length > 1) engineTemperature.Translation2.Temp = float.Parse(splT[1]) / 10;
                if (splT.Length > 2) engineTemperature.Translation3.Temp = float.Parse(splT[2]) / 10;
                if (splT.Length > 3) engineTemperature.Translation4.Temp = float.Parse(splT[3]) / 10;
                if (splT.Length > 4) engineTemperature.Translation5.Temp = float.Parse(splT[4]) / 10;
                if (splT.Length > 5) engineTemperature.Translation6.Temp = float.Parse(splT[5]) / 10;
                if (splT.Length > 6) engineTemperature.Translation7.Temp = float.Parse(splT[6]) / 10;
                if (splT.Length > 7) engineTemperature.Translation8.Temp = float.Parse(splT[7]) / 10;
                if (splT.Length > 8) engineTemperature.Translation9.Temp = float.Parse(splT[8]) / 10;
                if (splT.Length > 9) engineTemperature.Translation10.Temp = float.Parse(splT[9]) / 10;
            }

            J1850 j1850 = new J1850();
            j1850.Size = 14;
            if (record.values.TryGetValue("J1850Flags", out str))
            {
                isJ1850 = true;
                // J1850Flags is the trigger key. Both it and J1850Channels are hex 32-bit words,
                // while the sample rate is decimal.
                j1850.Flags.Value = Convert.ToUInt32(str, 16);
            }
            if (record.values.TryGetValue("J1850SampleRate", out str))
            {
                j1850.SampleRate = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("J1850Channels", out str))
            {
                j1850.Channels.Value = Convert.ToUInt32(str, 16);
            }

            Wideband wideband = new Wideband();
            wideband.Size = 15;
            if (record.values.TryGetValue("WidebandNumModules", out str))
            {
                isWideband = true;
                // WidebandNumModules is the trigger key. The per-module lists below always index
                // two items, whatever module count was given.
                wideband.NumberOfChannels = Byte.Parse(str);
            }
            if (record.values.TryGetValue("WidebandStoich", out str))
            {
                // Stoichiometric ratio in hundredths, using decimal: 1470 becomes 14.70, with no
                // binary rounding.
                wideband.Stoich = Decimal.Parse(str) / 100.0m;
            }
            if (record.values.TryGetValue("WidebandExtendedId", out str))
            {
                String[] sw = str.Split(',');
                wideband.Wideband1.ExtendedID = Byte.Parse(sw[0]);
                wideband.Wideband2.ExtendedID = Byte.Parse(sw[1]);
            }
            if (record.values.TryGetValue("WidebandCylinders", out str))
            {
                String[] sw = str.Split(',');
                // The cylinder masks are hex bytes, so 0F gives 15. A value above FF throws
                // OverflowException.
                wideband.Wideband1.Cylinders.Value = Convert.ToByte(sw[0], 16);
                wideband.Wideband2.Cylinders.Value = Convert.ToByte(sw[1], 16);
            }
            if (record.values.TryGetValue("WidebandTimeout", out str))
            {
                String[] sw = str.Split(',');
                // Timeouts are in thousandths with decimal precision, so 1500 becomes 1.5.
                wideband.Wideband1.Timeout = Decimal.Parse(sw[0]) / 1000.0m;
                wideband.Wideband2.Timeout = Decimal.Parse(sw[1]) / 1000.0m;
            }

            CanRx canRx = new CanRx();
            canRx.Size = 745;
            // CanRXEvents is the trigger key and is parsed as a hex event word. The CAN receive
            // block covers ten channels.
            if (record.values.TryGetValue("CanRXEvents", out str))
            {
                isCanRx = true;
                canRx.CanEvents.Value = Convert.ToUInt32(str, 16);
            }
            if (record.values.TryGetValue("CanRXNumChannels", out str))
            {
                canRx.NumberOfChannels = Byte.Parse(str);
            }
            if (record.values.TryGetValue("CanRXmaskID", out str))
            {
                String[] spl = str.Split(',');
                // Every list item after the first is guarded by length, so a short list leaves
                // later channels at their defaults. The first item is always parsed, and ids and
                // data masks are hexadecimal 32-bit words.
                canRx.Channel1.Mask.Id = Convert.ToUInt32(spl[0], 16);
                if (spl.Length > 1) canRx.Channel2.Mask.Id = Convert.ToUInt32(spl[1], 16);
                if (spl.Length > 2) canRx.Channel3.Mask.Id = Convert.ToUInt32(spl[2], 16);
                if (spl.Length > 3) canRx.Channel4.Mask.Id = Convert.ToUInt32(spl[3], 16);
                if (spl.Length > 4) canRx.Channel5.Mask.Id = Convert.ToUInt32(spl[4], 16);
                if (spl.Length > 5) canRx.Channel6.Mask.Id = Convert.ToUInt32(spl[5], 16);
                if (spl.Length > 6) canRx.Channel7.Mask.Id = Convert.ToUInt32(spl[6], 16);
                if (spl.Length > 7) canRx.Channel8.Mask.Id = Convert.ToUInt32(spl[7], 16);
                if (spl.Length > 8) canRx.Channel9.Mask.Id = Convert.ToUInt32(spl[8], 16);
                if (spl.Length > 9) canRx.Channel10.Mask.Id = Convert.ToUInt32(spl[9], 16);
            }
            if (record.values.TryGetValue("CanRXmaskDataA", out str))
            {
                String[] spl = str.Split(',');
                canRx.Channel1.Mask.DataA = Convert.ToUInt32(spl[0], 16);
                if (spl.Length > 1) canRx.Channel2.Mask.DataA = Convert.ToUInt32(spl[1], 16);
                if (spl.Length > 2) canRx.Channel3.Mask.DataA = Convert.ToUInt32(spl[2], 16);
                if (spl.Length > 3) canRx.Channel4.Mask.DataA = Convert.ToUInt32(spl[3], 16);
                if (spl.Length > 4) canRx.Channel5.Mask.DataA = Convert.ToUInt32(spl[4], 16);
                if (spl.Length > 5) canRx.Channel6.Mask.DataA = Convert.ToUInt32(spl[5], 16);
                if (spl.Length > 6) canRx.Channel7.Mask.DataA = Convert.ToUInt32(spl[6], 16);
                if (spl.Length > 7) canRx.Channel8.Mask.DataA = Convert.ToUInt32(spl[7], 16);
                if (spl.Length > 8) canRx.Channel9.Mask.DataA = Convert.ToUInt32(spl[8], 16);
                if (spl.Length > 9) canRx.Channel10.Mask.DataA = Convert.ToUInt32(spl[9], 16);
            }
            if (record.values.TryGetValue("CanRXmaskDataB", out str))
            {
                String[] spl = str.Split(',');
                canRx.Channel1.Mask.DataB = Convert.ToUInt32(spl[0], 16);
                if (spl.Length > 1) canRx.Channel2.Mask.DataB = Convert.ToUInt32(spl[1], 16);
                if (spl.Length > 2) canRx.Channel3.Mask.DataB = Convert.ToUInt32(spl[2], 16);
                if (spl.Length > 3) canRx.Channel4.Mask.DataB = Convert.ToUInt32(spl[3], 16);
                if (spl.Length > 4) canRx.Channel5.Mask.DataB = Convert.ToUInt32(spl[4], 16);
                if (spl.Length > 5) canRx.Channel6.Mask.DataB = Convert.ToUInt32(spl[5], 16);
                if (spl.Length > 6) canRx.Channel7.Mask.DataB = Convert.ToUInt32(spl[6], 16);
                if (spl.Length > 7) canRx.Channel8.Mask.DataB = Convert.ToUInt32(spl[7], 16);
                if (spl.Length > 8) canRx.Channel9.Mask.DataB = Convert.ToUInt32(spl[8], 16);
                if (spl.Length > 9) canRx.Channel10.Mask.DataB = Convert.ToUInt32(spl[9], 16);
            }
            if (record.values.TryGetValue("CanRXfilterID", out str))
            {
                String[] spl = str.Split(',');
                canRx.Channel1.Filter.Id = Convert.ToUInt32(spl[0], 16);
                if (spl.Length > 1) canRx.Channel2.Filter.Id = Convert.ToUInt32(spl[1], 16);
                if (spl.Length > 2) canRx.Channel3.Filter.Id = Convert.ToUInt32(spl[2], 16);
                if (spl.Length > 3) canRx.Channel4.Filter.Id = Convert.ToUInt32(spl[3], 16);
                if (spl.Length > 4) canRx.Channel5.Filter.Id = Convert.ToUInt32(spl[4], 16);
                if (spl.Length > 5) canRx.Channel6.Filter.Id = Convert.ToUInt32(spl[5], 16);
                if (spl.Length > 6) canRx.Channel7.Filter.Id = Convert.ToUInt32(spl[6], 16);
                if (spl.Length > 7) canRx.Channel8.Filter.Id = Convert.ToUInt32(spl[7], 16);
                if (spl.Length > 8) canRx.Channel9.Filter.Id = Convert.ToUInt32(spl[8], 16);
                if (spl.Length > 9) canRx.Channel10.Filter.Id = Convert.ToUInt32(spl[9], 16);
            }
            if (record.values.TryGetValue("CanRXfilterDataA", out str))
            {
                String[] spl = str.Split(',');
                canRx.Channel1.Filter.DataA = Convert.ToUInt32(spl[0], 16);
                if (spl.Length > 1) canRx.Channel2.Filter.DataA = Convert.ToUInt32(spl[1], 16);
                if (spl.Length > 2) canRx.Channel3.Filter.DataA = Convert.ToUInt32(spl[2], 16);
                if (spl.Length > 3) canRx.Channel4.Filter.DataA = Convert.ToUInt32(spl[3], 16);
                if (spl.Length > 4) canRx.Channel5.Filter.DataA = Convert.ToUInt32(spl[4], 16);
                if (spl.Length > 5) canRx.Channel6.Filter.DataA = Convert.ToUInt32(spl[5], 16);
                if (spl.Length > 6) canRx.Channel7.Filter.DataA = Convert.ToUInt32(spl[6], 16);
                if (spl.Length > 7) canRx.Channel8.Filter.DataA = Convert.ToUInt32(spl[7], 16);
                if (spl.Length > 8) canRx.Channel9.Filter.DataA = Convert.ToUInt32(spl[8], 16);
                if (spl.Length > 9) canRx.Channel10.Filter.DataA = Convert.ToUInt32(spl[9], 16);
            }
            if (record.values.TryGetValue("CanRXfilterDataB", out str))
            {
                String[] spl = str.Split(',');
                canRx.Channel1.Filter.DataB = Convert.ToUInt32(spl[0], 16);
                if (spl.Length > 1) canRx.Channel2.Filter.DataB = Convert.ToUInt32(spl[1], 16);
                if (spl.Length > 2) canRx.Channel3.Filter.DataB = Convert.ToUInt32(spl[2], 16);
                if (spl.Length > 3) canRx.Channel4.Filter.DataB = Convert.ToUInt32(spl[3], 16);
                if (spl.Length > 4) canRx.Channel5.Filter.DataB = Convert.ToUInt32(spl[4], 16);
                if (spl.Length > 5) canRx.Channel6.Filter.DataB = Convert.ToUInt32(spl[5], 16);
                if (spl.Length > 6) canRx.Channel7.Filter.DataB = Convert.ToUInt32(spl[6], 16);
                if (spl.Length > 7) canRx.Channel8.Filter.DataB = Convert.ToUInt32(spl[7], 16);
                if (spl.Length > 8) canRx.Channel9.Filter.DataB = Convert.ToUInt32(spl[8], 16);
                if (spl.Length > 9) canRx.Channel10.Filter.DataB = Convert.ToUInt32(spl[9], 16);
            }
            if (record.values.TryGetValue("CanRXtransformOffset", out str))
            {
                String[] spl = str.Split(',');
                // The transform offset is decimal, not hex, unlike the mask and filter fields
                // above. It must fit in a byte.
                canRx.Channel1.Transform.Offset = Byte.Parse(spl[0]);
                if (spl.Length > 1) canRx.Channel2.Transform.Offset = Byte.Parse(spl[1]);
                if (spl.Length > 2) canRx.Channel3.Transform.Offset = Byte.Parse(spl[2]);
                if (spl.Length > 3) canRx.Channel4.Transform.Offset = Byte.Parse(spl[3]);
                if (spl.Length > 4) canRx.Channel5.Transform.Offset = Byte.Parse(spl[4]);
                if (spl.Length > 5) canRx.Channel6.Transform.Offset = Byte.Parse(spl[5]);
                if (spl.Length > 6) canRx.Channel7.Transform.Offset = Byte.Parse(spl[6]);
                if (spl.Length > 7) canRx.Channel8.Transform.Offset = Byte.Parse(spl[7]);
                if (spl.Length > 8) canRx.Channel9.Transform.Offset = Byte.Parse(spl[8]);
                if (spl.Length > 9) canRx.Channel10.Transform.Offset = Byte.Parse(spl[9]);
            }
            if (record.values.TryGetValue("CanRXtransformInputType", out str))
            {
                String[] spl = str.Split(',');
                // The input and output types are bytes cast to CanRxType, one per channel, filled
                // only as far as the list goes.
                canRx.Channel1.Transform.InputType = (CanRxType)Byte.Parse(spl[0]);
                if (spl.Length > 1) canRx.Channel2.Transform.InputType = (CanRxType)Byte.Parse(spl[1]);
                if (spl.Length > 2) canRx.Channel3.Transform.InputType = (CanRxType)Byte.Parse(spl[2]);
                if (spl.Length > 3) canRx.Channel4.Transform.InputType = (CanRxType)Byte.Parse(spl[3]);
                if (spl.Length > 4) canRx.Channel5.Transform.InputType = (CanRxType)Byte.Parse(spl[4]);
                if (spl.Length > 5) canRx.Channel6.Transform.InputType = (CanRxType)Byte.Parse(spl[5]);
                if (spl.Length > 6) canRx.Channel7.Transform.InputType = (CanRxType)Byte.Parse(spl[6]);
                if (spl.Length > 7) canRx.Channel8.Transform.InputType = (CanRxType)Byte.Parse(spl[7]);
                if (spl.Length > 8) canRx.Channel9.Transform.InputType = (CanRxType)Byte.Parse(spl[8]);
                if (spl.Length > 9) canRx.Channel10.Transform.InputType = (CanRxType)Byte.Parse(spl[9]);
            }
            if (record.values.TryGetValue("CanRXtransformOutputType", out str))
            {
                String[] spl = str.Split(',');
                canRx.Channel1.Transform.OutputType = (CanRxType)Byte.Parse(spl[0]);
                if (spl.Length > 1) canRx.Channel2.Transform.OutputType = (CanRxType)Byte.Parse(spl[1]);
                if (spl.Length > 2) canRx.Channel3.Transform.OutputType = (CanRxType)Byte.Parse(spl[2]);
                if (spl.Length > 3) canRx.Channel4.Transform.OutputType = (CanRxType)Byte.Parse(spl[3]);
                if (spl.Length > 4) canRx.Channel5.Transform.OutputType = (CanRxType)Byte.Parse(spl[4]);
                if (spl.Length > 5) canRx.Channel6.Transform.OutputType = (CanRxType)Byte.Parse(spl[5]);
                if (spl.Length > 6) canRx.Channel7.Transform.OutputType = (CanRxType)Byte.Parse(spl[6]);
                if (spl.Length > 7) canRx.Channel8.Transform.OutputType = (CanRxType)Byte.Parse(spl[7]);
                if (spl.Length > 8) canRx.Channel9.Transform.OutputType = (CanRxType)Byte.Parse(spl[8]);
                if (spl.Length > 9) canRx.Channel10.Transform.OutputType = (CanRxType)Byte.Parse(spl[9]);
            }
            if (record.values.TryGetValue("CanRXtransformChannelID", out str))
            {
                String[] spl = str.Split(',');
                // Channel ids are hex bytes: 2A gives 42 before the cast to DeviceChannelID. This
                // differs from the decimal transform offset, so a file value must be written in
                // the base its key expects.
                canRx.Channel1.Transform.ChannelId = (DeviceChannelID)Convert.ToByte(spl[0], 16);
                if (spl.Length > 1) canRx.Channel2.Transform.ChannelId = (DeviceChannelID)Convert.ToByte(spl[1], 16);
                if (spl.Length > 2) canRx.Channel3.Transform.ChannelId = (DeviceChannelID)Convert.ToByte(spl[2], 16);
                if (spl.Length > 3) canRx.Channel4.Transform.ChannelId = (DeviceChannelID)Convert.ToByte(spl[3], 16);
                if (spl.Length > 4) canRx.Channel5.Transform.ChannelId = (DeviceChannelID)Convert.ToByte(spl[4], 16);
                if (spl.Length > 5) canRx.Channel6.Transform.ChannelId = (DeviceChannelID)Convert.ToByte(spl[5], 16);
                if (spl.Length > 6) canRx.Channel7.Transform.ChannelId = (DeviceChannelID)Convert.ToByte(spl[6], 16);
                if (spl.Length > 7) canRx.Channel8.Transform.ChannelId = (DeviceChannelID)Convert.ToByte(spl[7], 16);
                if (spl.Length > 8) canRx.Channel9.Transform.ChannelId = (DeviceChannelID)Convert.ToByte(spl[8], 16);
                if (spl.Length > 9) canRx.Channel10.Transform.ChannelId = (DeviceChannelID)Convert.ToByte(spl[9], 16);
            }
            if (record.values.TryGetValue("CanRXtransformInMin", out str))
            {
                String[] spl = str.Split(',');
                // The transform input and output bounds are signed 32-bit integers, so negative
                // ranges such as -100 to 100 are accepted.
                canRx.Channel1.Transform.MinimumInputValue = Int32.Parse(spl[0]);
                if (spl.Length > 1) canRx.Channel2.Transform.MinimumInputValue = Int32.Parse(spl[1]);
                if (spl.Length > 2) canRx.Channel3.Transform.MinimumInputValue = Int32.Parse(spl[2]);
                if (spl.Length > 3) canRx.Channel4.Transform.MinimumInputValue = Int32.Parse(spl[3]);
                if (spl.Length > 4) canRx.Channel5.Transform.MinimumInputValue = Int32.Parse(spl[4]);
                if (spl.Length > 5) canRx.Channel6.Transform.MinimumInputValue = Int32.Parse(spl[5]);
                if (spl.Length > 6) canRx.Channel7.Transform.MinimumInputValue = Int32.Parse(spl[6]);
                if (spl.Length > 7) canRx.Channel8.Transform.MinimumInputValue = Int32.Parse(spl[7]);
                if (spl.Length > 8) canRx.Channel9.Transform.MinimumInputValue = Int32.Parse(spl[8]);
                if (spl.Length > 9) canRx.Channel10.Transform.MinimumInputValue = Int32.Parse(spl[9]);
            }
            if (record.values.TryGetValue("CanRXtransformInMax", out str))
            {
                String[] spl = str.Split(',');
                canRx.Channel1.Transform.MaximumInputValue = Int32.Parse(spl[0]);
                if (spl.Length > 1) canRx.Channel2.Transform.MaximumInputValue = Int32.Parse(spl[1]);
                if (spl.Length > 2) canRx.Channel3.Transform.MaximumInputValue = Int32.Parse(spl[2]);
                if (spl.Length > 3) canRx.Channel4.Transform.MaximumInputValue = Int32.Parse(spl[3]);
                if (spl.Length > 4) canRx.Channel5.Transform.MaximumInputValue = Int32.Parse(spl[4]);
                if (spl.Length > 5) canRx.Channel6.Transform.MaximumInputValue = Int32.Parse(spl[5]);
                if (spl.Length > 6) canRx.Channel7.Transform.MaximumInputValue = Int32.Parse(spl[6]);
                if (spl.Length > 7) canRx.Channel8.Transform.MaximumInputValue = Int32.Parse(spl[7]);
                if (spl.Length > 8) canRx.Channel9.Transform.MaximumInputValue = Int32.Parse(spl[8]);
                if (spl.Length > 9) canRx.Channel10.Transform.MaximumInputValue = Int32.Parse(spl[9]);
            }
            if (record.values.TryGetValue("CanRXtransformOutMin", out str))
            {
                String[] spl = str.Split(',');
                canRx.Channel1.Transform.MinimumOutputValue = Int32.Parse(spl[0]);
                if (spl.Length > 1) canRx.Channel2.Transform.MinimumOutputValue = Int32.Parse(spl[1]);
                if (spl.Length > 2) canRx.Channel3.Transform.MinimumOutputValue = Int32.Parse(spl[2]);
                if (spl.Length > 3) canRx.Channel4.Transform.MinimumOutputValue = Int32.Parse(spl[3]);
                if (spl.Length > 4) canRx.Channel5.Transform.MinimumOutputValue = Int32.Parse(spl[4]);
                if (spl.Length > 5) canRx.Channel6.Transform.MinimumOutputValue = Int32.Parse(spl[5]);
                if (spl.Length > 6) canRx.Channel7.Transform.MinimumOutputValue = Int32.Parse(spl[6]);
                if (spl.Length > 7) canRx.Channel8.Transform.MinimumOutputValue = Int32.Parse(spl[7]);
                if (spl.Length > 8) canRx.Channel9.Transform.MinimumOutputValue = Int32.Parse(spl[8]);
                if (spl.Length > 9) canRx.Channel10.Transform.MinimumOutputValue = Int32.Parse(spl[9]);
            }
            if (record.values.TryGetValue("CanRXtransformOutMax", out str))
            {
                String[] spl = str.Split(',');
                canRx.Channel1.Transform.MaximumOutputValue = Int32.Parse(spl[0]);
                if (spl.Length > 1) canRx.Channel2.Transform.MaximumOutputValue = Int32.Parse(spl[1]);
                if (spl.Length > 2) canRx.Channel3.Transform.MaximumOutputValue = Int32.Parse(spl[2]);
                if (spl.Length > 3) canRx.Channel4.Transform.MaximumOutputValue = Int32.Parse(spl[3]);
                if (spl.Length > 4) canRx.Channel5.Transform.MaximumOutputValue = Int32.Parse(spl[4]);
                if (spl.Length > 5) canRx.Channel6.Transform.MaximumOutputValue = Int32.Parse(spl[5]);
                if (spl.Length > 6) canRx.Channel7.Transform.MaximumOutputValue = Int32.Parse(spl[6]);
                if (spl.Length > 7) canRx.Channel8.Transform.MaximumOutputValue = Int32.Parse(spl[7]);
                if (spl.Length > 8) canRx.Channel9.Transform.MaximumOutputValue = Int32.Parse(spl[8]);
                if (spl.Length > 9) canRx.Channel10.Transform.MaximumOutputValue = Int32.Parse(spl[9]);
            }
            if (record.values.TryGetValue("CanRXtimeout", out str))
            {
                String[] spl = str.Split(',');
                // The per-channel timeouts are unsigned 16-bit values, guarded by length like the
                // other receive lists.
                canRx.Channel1.Timeout = UInt16.Parse(spl[0]);
                if (spl.Length > 1) canRx.Channel2.Timeout = UInt16.Parse(spl[1]);
                if (spl.Length > 2) canRx.Channel3.Timeout = UInt16.Parse(spl[2]);
                if (spl.Length > 3) canRx.Channel4.Timeout = UInt16.Parse(spl[3]);
                if (spl.Length > 4) canRx.Channel5.Timeout = UInt16.Parse(spl[4]);
                if (spl.Length > 5) canRx.Channel6.Timeout = UInt16.Parse(spl[5]);
                if (spl.Length > 6) canRx.Channel7.Timeout = UInt16.Parse(spl[6]);
                if (spl.Length > 7) canRx.Channel8.Timeout = UInt16.Parse(spl[7]);
                if (spl.Length > 8) canRx.Channel9.Timeout = UInt16.Parse(spl[8]);
                if (spl.Length > 9) canRx.Channel10.Timeout = UInt16.Parse(spl[9]);
            }

            CanTx canTx = new CanTx();
            canTx.Size = 42;
            // CanTXEvents is the trigger key and is parsed as a hex event word. The rate is
            // decimal and unsigned 16-bit.
            if (record.values.TryGetValue("CanTXEvents", out str))
            {
                isCanTx = true;
                canTx.CanEvents.Value = Convert.ToUInt32(str, 16);
            }
            if (record.values.TryGetValue("CanTXrate", out str))
            {
                canTx.Rate = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("CanTXchannels", out str))
            {
                foreach (String sp in str.Split(','))
                {
                    // Each item is a hex channel number that becomes one bit in a bitmap of 32-bit
                    // words: word ch/32, bit ch%32. 2A (42) sets bit 10 of word 1. A repeated
                    // number sets the same bit again, and the loop ORs into whatever Values
                    // already holds. A word index beyond the end of Values throws.
                    Byte ch = Convert.ToByte(sp, 16);
                    int indx = ch / 32;
                    int bitNum = ch % 32;
                    // 1 << 31 is negative as an int. The (UInt32) cast turns it into the top bit,
                    // 0x80000000, because casts are unchecked by default.
                    canTx.Channels.Values[indx] |= (UInt32)(1 << bitNum);
                }
            }

            Network network = new Network();
            network.Size = 23;
            if (record.values.TryGetValue("NetworkSFMMode", out str))
            {
                // NetworkSFMMode is the only key that sets isSFM. The network block is added only
                // when it is present.
                isSFM = true;
                String[] spl = str.Split(',');
                // Writes one decimal UInt32 per item, starting at index 0. More items than Values
                // can hold make the loop throw.
                for (int x = 0; x < spl.Length; ++x) network.SFMMode.Values[x] = UInt32.Parse(spl[x]);
            }
            if (record.values.TryGetValue("NetworkNumModules", out str))
            {
                network.NumberOfDevices = Byte.Parse(str);
            }
            if (record.values.TryGetValue("NetworkModuleIDs", out str))
            {
                String[] spl = str.Split(',');
                // Up to ten module ids are filled in order, guarded by length. NetworkNumModules
                // is stored separately and is never compared with this list.
                network.Device1 = (NetworkDeviceId)Byte.Parse(spl[0]);
                if (spl.Length > 1) network.Device2 = (NetworkDeviceId)Byte.Parse(spl[1]);
                if (spl.Length > 2) network.Device3 = (NetworkDeviceId)Byte.Parse(spl[2]);
                if (spl.Length > 3) network.Device4 = (NetworkDeviceId)Byte.Parse(spl[3]);
                if (spl.Length > 4) network.Device5 = (NetworkDeviceId)Byte.Parse(spl[4]);
                if (spl.Length > 5) network.Device6 = (NetworkDeviceId)Byte.Parse(spl[5]);
                if (spl.Length > 6) network.Device7 = (NetworkDeviceId)Byte.Parse(spl[6]);
                if (spl.Length > 7) network.Device8 = (NetworkDeviceId)Byte.Parse(spl[7]);
                if (spl.Length > 8) network.Device9 = (NetworkDeviceId)Byte.Parse(spl[8]);
                if (spl.Length > 9) network.Device10 = (NetworkDeviceId)Byte.Parse(spl[9]);
            }

            O2 o2 = new O2();
            o2.Size = 71;
            // O2Numchans is the trigger key, spelled exactly as written here; the key lookups
            // compare strings exactly, case included.
            if (record.values.TryGetValue("O2Numchans", out str))
            {
                isO2 = true;
                o2.NumberOfChannels = Byte.Parse(str);
            }
            if (record.values.TryGetValue("O2TempSampleRate", out str))
            {
                o2.TemperatureSampleRate = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("O2TempNumAvgs", out str))
            {
                o2.TemperatureAverageCount = Byte.Parse(str);
            }
            if (record.values.TryGetValue("O2VoltsSampleRate", out str))
            {
                o2.ADCSampleRate = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("O2VoltsNumAvgs", out str))
            {
                o2.ADCAverageCount = Byte.Parse(str);
            }
            if (record.values.TryGetValue("O2Resistor", out str))
            {
                // The resistor value is unsigned 32-bit and unscaled. The base target voltages are
                // in thousandths, so 450 becomes 0.45.
                o2.Resistance = UInt32.Parse(str);
            }
            if (record.values.TryGetValue("O2MinBaseTarget", out str))
            {
                o2.MinimumTargetVoltage = float.Parse(str) / 1000;
            }
            if (record.values.TryGetValue("O2MaxBaseTarget", out str))
            {
                o2.MaximumTargetVoltage = float.Parse(str) / 1000;
            }
            if (record.values.TryGetValue("O2ParamsColdOffset", out str))
            {
                string[] splT = str.Split(',');
                // The O2 channel lists hold two items, for Channel1 and Channel2. Voltages are in
                // thousandths and both items are required.
                o2.Channel1.ColdOffsetVoltage = float.Parse(splT[0]) / 1000;
                o2.Channel2.ColdOffsetVoltage = float.Parse(splT[1]) / 1000;
            }
            if (record.values.TryGetValue("O2ParamsHotOffset", out str))
            {
                string[] splT = str.Split(',');
                o2.Channel1.HotOffsetVoltage = float.Parse(splT[0]) / 1000;
                o2.Channel2.HotOffsetVoltage = float.Parse(splT[1]) / 1000;
            }
            if (record.values.TryGetValue("O2ParamsHotVolts", out str))
            {
                string[] splT = str.Split(',');
                o2.Channel1.HotVoltage = float.Parse(splT[0]) / 1000;
                o2.Channel2.HotVoltage = float.Parse(splT[1]) / 1000;
            }
            if (record.values.TryGetValue("O2ParamsColdVolts", out str))
            {
                string[] splT = str.Split(',');
                o2.Channel1.ColdVoltage = float.Parse(splT[0]) / 1000;
                o2.Channel2.ColdVoltage = float.Parse(splT[1]) / 1000;
            }
            if (record.values.TryGetValue("O2ParamsHotColdHysteresis", out str))
            {
                string[] splT = str.Split(',');
                o2.Channel1.HysteresisVoltage = float.Parse(splT[0]) / 1000;
                o2.Channel2.HysteresisVoltage = float.Parse(splT[1]) / 1000;
            }
            if (record.values.TryGetValue("O2ParamsLeanSlope", out str))
            {
                string[] splT = str.Split(',');
                // The lean and rich slopes are unsigned 16-bit and unscaled, one per channel.
                o2.Channel1.LeanSlope = UInt16.Parse(splT[0]);
                o2.Channel2.LeanSlope = UInt16.Parse(splT[1]);
            }
            if (record.values.TryGetValue("O2ParamsRichSlope", out str))
            {
                string[] splT = str.Split(',');
                o2.Channel1.RichSlope = UInt16.Parse(splT[0]);
                o2.Channel2.RichSlope = UInt16.Parse(splT[1]);
            }
            if (record.values.TryGetValue("O2ParamsEcuTarget", out str))
            {
                string[] splT = str.Split(',');
                o2.Channel1.ECUTargetVoltage = float.Parse(splT[0]) / 1000;
                o2.Channel2.ECUTargetVoltage = float.Parse(splT[1]) / 1000;
            }
            if (record.values.TryGetValue("O2ParamsBaseTarget", out str))
            {
                string[] splT = str.Split(',');
                o2.Channel1.TargetVoltage = float.Parse(splT[0]) / 1000;
                o2.Channel2.TargetVoltage = float.Parse(splT[1]) / 1000;
            }
            if (record.values.TryGetValue("O2ParamsOutputLowVolts", out str))
            {
                string[] splT = str.Split(',');
                o2.Channel1.MinimumOutputVoltage = float.Parse(splT[0]) / 1000;
                o2.Channel2.MinimumOutputVoltage = float.Parse(splT[1]) / 1000;
            }
            if (record.values.TryGetValue("O2ParamsOutputHighVolts", out str))
            {
                string[] splT = str.Split(',');
                o2.Channel1.MaximumOutputVoltage = float.Parse(splT[0]) / 1000;
                o2.Channel2.MaximumOutputVoltage = float.Parse(splT[1]) / 1000;
            }
            if (record.values.TryGetValue("O2ParamsSensorRdyVolts", out str))
            {
                string[] splT = str.Split(',');
                o2.Channel1.SensorReadyVoltage = float.Parse(splT[0]) / 1000;
                o2.Channel2.SensorReadyVoltage = float.Parse(splT[1]) / 1000;
            }
            if (record.values.TryGetValue("O2ParamsFactoryBaseTarget", out str))
            {
                string[] splT = str.Split(',');
                o2.Channel1.DefaultTargetVoltage = float.Parse(splT[0]) / 1000;
                o2.Channel2.DefaultTargetVoltage = float.Parse(splT[1]) / 1000;
            }

            TrimPot trimPot = new TrimPot();
            trimPot.Size = 41;
            if (record.values.TryGetValue("TrimPotsNumChannels", out str))
            {
                // TrimPotsNumChannels is the trigger key. Every trim-pot list indexes three items,
                // whatever channel count is given.
                isTrimPots = true;
                trimPot.NumberOfChannels = Byte.Parse(str);
            }
            if (record.values.TryGetValue("TrimPotsTrimVoltsLow", out str))
            {
                string[] splT = str.Split(',');
                trimPot.Channel1.VoltageLow = float.Parse(splT[0]) / 1000;
                trimPot.Channel2.VoltageLow = float.Parse(splT[1]) / 1000;
                trimPot.Channel3.VoltageLow = float.Parse(splT[2]) / 1000;
            }
            if (record.values.TryGetValue("TrimPotsTrimVoltsHigh", out str))
            {
                string[] splT = str.Split(',');
                trimPot.Channel1.VoltageHigh = float.Parse(splT[0]) / 1000;
                trimPot.Channel2.VoltageHigh = float.Parse(splT[1]) / 1000;
                trimPot.Channel3.VoltageHigh = float.Parse(splT[2]) / 1000;
            }
            if (record.values.TryGetValue("TrimPotsTrimPercentLow", out str))
            {
                string[] splT = str.Split(',');
                // Adjustments are in hundredths, so 1250 becomes 12.5 and -500 becomes -5.
                trimPot.Channel1.AdjustmentLow = float.Parse(splT[0]) / 100;
                trimPot.Channel2.AdjustmentLow = float.Parse(splT[1]) / 100;
                trimPot.Channel3.AdjustmentLow = float.Parse(splT[2]) / 100;
            }
            if (record.values.TryGetValue("TrimPotsTrimPercentHigh", out str))
            {
                string[] splT = str.Split(',');
                trimPot.Channel1.AdjustmentHigh = float.Parse(splT[0]) / 100;
                trimPot.Channel2.AdjustmentHigh = float.Parse(splT[1]) / 100;
                trimPot.Channel3.AdjustmentHigh = float.Parse(splT[2]) / 100;
            }
            if (record.values.TryGetValue("TrimPotsInterval", out str))
            {
                string[] splT = str.Split(',');
                trimPot.Channel1.SampleRate = UInt16.Parse(splT[0]);
                trimPot.Channel2.SampleRate = UInt16.Parse(splT[1]);
                trimPot.Channel3.SampleRate = UInt16.Parse(splT[2]);
            }
            if (record.values.TryGetValue("TrimPotsNumAvgs", out str))
            {
                string[] splT = str.Split(',');
                trimPot.Channel1.ADCAverageCount = Byte.Parse(splT[0]);
                trimPot.Channel2.ADCAverageCount = Byte.Parse(splT[1]);
                trimPot.Channel3.ADCAverageCount = Byte.Parse(splT[2]);
            }
            if (record.values.TryGetValue("TrimPotsAnalogChannel", out str))
            {
                string[] splT = str.Split(',');
                // The inputs are cast to AnalogExternalChannel, a different enum from the
                // processor channels used in the other blocks.
                trimPot.Channel1.InputChannel = (AnalogExternalChannel)Byte.Parse(splT[0]);
                trimPot.Channel2.InputChannel = (AnalogExternalChannel)Byte.Parse(splT[1]);
                trimPot.Channel3.InputChannel = (AnalogExternalChannel)Byte.Parse(splT[2]);

            }

            PulseWidthTuning pulseWidthTuning = new PulseWidthTuning();
            pulseWidthTuning.Size = 70;
            if (record.values.TryGetValue("PWTMode", out str))
            {
                isPulseWidthTuning = true;
                // PWTMode is the trigger key, and the block is enabled only when the value equals
                // 1.
                pulseWidthTuning.Enabled = Byte.Parse(str) == 1;
            }
            if (record.values.TryGetValue("PWTInputChannel", out str))
            {
                pulseWidthTuning.InputChannel = (PulseWidthTuningChannel)Byte.Parse(str);
            }
            if (record.values.TryGetValue("PWTSampleRate", out str))
            {
                pulseWidthTuning.SampleRate = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("PWTAverageCount", out str))
            {
                pulseWidthTuning.AverageCount = Byte.Parse(str);
            }
            if (record.values.TryGetValue("PWTTableSize", out str))
            {
                pulseWidthTuning.NumTranslations = Byte.Parse(str);
            }
            if (record.values.TryGetValue("PWTPulseWidth", out str))
            {
                string[] spl = str.Split(',');
                // Ten translation entries: each pulse width and percent must fit in a byte, and
                // both lists need ten items.
                pulseWidthTuning.TranslationEntry1.PulseWidth = Byte.Parse(spl[0]);
                pulseWidthTuning.TranslationEntry2.PulseWidth = Byte.Parse(spl[1]);
                pulseWidthTuning.TranslationEntry3.PulseWidth = Byte.Parse(spl[2]);
                pulseWidthTuning.TranslationEntry4.PulseWidth = Byte.Parse(spl[3]);
                pulseWidthTuning.TranslationEntry5.PulseWidth = Byte.Parse(spl[4]);
                pulseWidthTuning.TranslationEntry6.PulseWidth = Byte.Parse(spl[5]);
                pulseWidthTuning.TranslationEntry7.PulseWidth = Byte.Parse(spl[6]);
                pulseWidthTuning.TranslationEntry8.PulseWidth = Byte.Parse(spl[7]);
                pulseWidthTuning.TranslationEntry9.PulseWidth = Byte.Parse(spl[8]);
                pulseWidthTuning.TranslationEntry10.PulseWidth = Byte.Parse(spl[9]);
            }
            if (record.values.TryGetValue("PWTPercent", out str))
            {
                string[] spl = str.Split(',');
                pulseWidthTuning.TranslationEntry1.Percent = Byte.Parse(spl[0]);
                pulseWidthTuning.TranslationEntry2.Percent = Byte.Parse(spl[1]);
                pulseWidthTuning.TranslationEntry3.Percent = Byte.Parse(spl[2]);
                pulseWidthTuning.TranslationEntry4.Percent = Byte.Parse(spl[3]);
                pulseWidthTuning.TranslationEntry5.Percent = Byte.Parse(spl[4]);
                pulseWidthTuning.TranslationEntry6.Percent = Byte.Parse(spl[5]);
                pulseWidthTuning.TranslationEntry7.Percent = Byte.Parse(spl[6]);
                pulseWidthTuning.TranslationEntry8.Percent = Byte.Parse(spl[7]);
                pulseWidthTuning.TranslationEntry9.Percent = Byte.Parse(spl[8]);
                pulseWidthTuning.TranslationEntry10.Percent = Byte.Parse(spl[9]);
            }

            MultiMap multiMap = new MultiMap();
            multiMap.Size = 16;
            if (record.values.TryGetValue("MultiMapSwitchMode", out str))
            {
                // MultiMapSwitchMode is the trigger key and is cast to MultiMapMode without
                // checking that it is defined.
                isMultiMap = true;
                multiMap.Mode = (MultiMapMode)Byte.Parse(str);
            }
            if (record.values.TryGetValue("MultiMapSwitchPosition", out str))
            {
                multiMap.UserMapPosition = Byte.Parse(str);
            }
            if (record.values.TryGetValue("MultiMapSwitchUserMapNum", out str))
            {
                string[] spl = str.Split(',');
                // Up to ten hardware map positions are filled in order, guarded by length. Items
                // after the tenth are ignored.
                if (spl.Length > 0) multiMap.HardwareMapPosition1 = Byte.Parse(spl[0]);
                if (spl.Length > 1) multiMap.HardwareMapPosition2 = Byte.Parse(spl[1]);
                if (spl.Length > 2) multiMap.HardwareMapPosition3 = Byte.Parse(spl[2]);
                if (spl.Length > 3) multiMap.HardwareMapPosition4 = Byte.Parse(spl[3]);
                if (spl.Length > 4) multiMap.HardwareMapPosition5 = Byte.Parse(spl[4]);
                if (spl.Length > 5) multiMap.HardwareMapPosition6 = Byte.Parse(spl[5]);
                if (spl.Length > 6) multiMap.HardwareMapPosition7 = Byte.Parse(spl[6]);
                if (spl.Length > 7) multiMap.HardwareMapPosition8 = Byte.Parse(spl[7]);
                if (spl.Length > 8) multiMap.HardwareMapPosition9 = Byte.Parse(spl[8]);
                if (spl.Length > 9) multiMap.HardwareMapPosition10 = Byte.Parse(spl[9]);
            }

            GlobalTrim globalTrim = new GlobalTrim();
            globalTrim.Size = 25;
            if (record.values.TryGetValue("GlobalTrimsRpmLow", out str))
            {
                // GlobalTrimsRpmLow is the trigger key. The RPM bounds, interpolation width and
                // no-trim limits are unsigned 16-bit values.
                isGlobalTrim = true;
                globalTrim.RPMLow = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("GlobalTrimsRPMInterpWidth", out str))
            {
                globalTrim.RPMWidth = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("GlobalTrimsRpmHigh", out str))
            {
                globalTrim.RPMHigh = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("GlobalTrimsLowTrimVal", out str))
            {
                // The trim values are parsed as UInt16, so a negative trim such as -5 throws
                // OverflowException.
                globalTrim.AdjustmentLow = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("GlobalTrimsMidTrimVal", out str))
            {
                globalTrim.AdjustmentMid = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("GlobalTrimsHighTrimVal", out str))
            {
                globalTrim.AdjustmentHigh = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("GlobalTrimsDontTrimRPML", out str))
            {
                globalTrim.DontTrimRPMLow = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("GlobalTrimsDontTrimRPMH", out str))
            {
                globalTrim.DontTrimRPMHigh = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("GlobalTrimsDontTrimTPSL", out str))
            {
                globalTrim.DontTrimTPSLow = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("GlobalTrimsDontTrimTPSH", out str))
            {
                globalTrim.DontTrimTPSHigh = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("GlobalTrimsMode", out str))
            {
                globalTrim.Mode = (GlobalTrimMode)Byte.Parse(str);
            }

            LaunchControl launchControl = new LaunchControl();
            launchControl.Size = 33;
            if (record.values.TryGetValue("LaunchControlRpm", out str))
            {
                // LaunchControlRpm is the trigger key and is unsigned 16-bit.
                isLaunchControl = true;
                launchControl.RPM = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("LaunchControlMode", out str))
            {
                String[] spl = str.Split(',');
                // Four per-channel modes: a channel is enabled only where its item equals 1.
                launchControl.Channel1.Enabled = Byte.Parse(spl[0]) == 1;
                launchControl.Channel2.Enabled = Byte.Parse(spl[1]) == 1;
                launchControl.Channel3.Enabled = Byte.Parse(spl[2]) == 1;
                launchControl.Channel4.Enabled = Byte.Parse(spl[3]) == 1;
            }
            if (record.values.TryGetValue("LaunchControlRpmOffset", out str))
            {
                String[] spl = str.Split(',');
                launchControl.Channel1.ChannelRPMOffset = UInt16.Parse(spl[0]);
                launchControl.Channel2.ChannelRPMOffset = UInt16.Parse(spl[1]);
                launchControl.Channel3.ChannelRPMOffset = UInt16.Parse(spl[2]);
                launchControl.Channel4.ChannelRPMOffset = UInt16.Parse(spl[3]);
            }
            if (record.values.TryGetValue("LaunchControlArmMap", out str))
            {
                launchControl.EnableMapPosition = Byte.Parse(str);
            }
            if (record.values.TryGetValue("LaunchControlArmVia", out str))
            {
                launchControl.ArmMode = (LaunchControlArmMode)Byte.Parse(str);
            }
            if (record.values.TryGetValue("LaunchControlCanMode", out str))
            {
                launchControl.CANMode = (LaunchControlCanMode)Byte.Parse(str);
            }
            if (record.values.TryGetValue("LaunchControlActivateTimer", out str))
            {
                // The activate timer is in thousandths, so 1500 becomes 1.5.
                launchControl.ActivateTimer = float.Parse(str) / 1000;
            }
            if (record.values.TryGetValue("LaunchControlArmSwitchDigitalInput", out str))
            {
                // The arm switch and the activate switch are two separate input groups, each with
                // its own channel, state and filter-time keys.
                launchControl.ArmSwitchInput.InputChannel = (DigitalProcessorChannel)Byte.Parse(str);
            }
            if (record.values.TryGetValue("LaunchControlArmSwitchState", out str))
            {
                launchControl.ArmSwitchInput.TriggerState = (DigitalState)Byte.Parse(str);
            }
            if (record.values.TryGetValue("LaunchControlArmSwitchFilterTime", out str))
            {
                launchControl.ArmSwitchInput.FilterTime = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("LaunchControlActivateSwitchDigitalInput", out str))
            {
                launchControl.ActivateSwitchInput.InputChannel = (DigitalProcessorChannel)Byte.Parse(str);
            }
            if (record.values.TryGetValue("LaunchControlActivateSwitchState", out str))
            {
                launchControl.ActivateSwitchInput.TriggerState = (DigitalState)Byte.Parse(str);
            }
            if (record.values.TryGetValue("LaunchControlActivateSwitchFilterTime", out str))
            {
                launchControl.ActivateSwitchInput.FilterTime = UInt16.Parse(str);
            }

            SpeedLimiter speedLimiter = new SpeedLimiter();
            speedLimiter.Size = 49;
            if (record.values.TryGetValue("SpeedLimitSpeed", out str))
            {
                // SpeedLimitSpeed is the trigger key. The speed is in hundredths, so 12000 becomes
                // 120.0.
                isSpeedLimiter = true;
                speedLimiter.SpeedLimit = float.Parse(str) / 100;
            }
            if (record.values.TryGetValue("SpeedLimitRpmLimit", out str))
            {
                String[] spl = str.Split(',');
                // Six RPM limits are read by position from one list, and all six must be present.
                speedLimiter.RPMLimit1 = UInt16.Parse(spl[0]);
                speedLimiter.RPMLimit2 = UInt16.Parse(spl[1]);
                speedLimiter.RPMLimit3 = UInt16.Parse(spl[2]);
                speedLimiter.RPMLimit4 = UInt16.Parse(spl[3]);
                speedLimiter.RPMLimit5 = UInt16.Parse(spl[4]);
                speedLimiter.RPMLimit6 = UInt16.Parse(spl[5]);
            }
            if (record.values.TryGetValue("SpeedLimitMode", out str))
            {
                String[] spl = str.Split(',');
                speedLimiter.SpeedLimiter1.Enabled = Byte.Parse(spl[0]) == 1;
                speedLimiter.SpeedLimiter2.Enabled = Byte.Parse(spl[1]) == 1;
                speedLimiter.SpeedLimiter3.Enabled = Byte.Parse(spl[2]) == 1;
                speedLimiter.SpeedLimiter4.Enabled = Byte.Parse(spl[3]) == 1;
            }
            if (record.values.TryGetValue("SpeedLimitSpeedOffset", out str))
            {
                String[] spl = str.Split(',');
                // Speed offsets are in hundredths. The RPM offsets below are signed 16-bit values,
                // so -500 is allowed.
                speedLimiter.SpeedLimiter1.SpeedOffset = float.Parse(spl[0]) / 100;
                speedLimiter.SpeedLimiter2.SpeedOffset = float.Parse(spl[1]) / 100;
                speedLimiter.SpeedLimiter3.SpeedOffset = float.Parse(spl[2]) / 100;
                speedLimiter.SpeedLimiter4.SpeedOffset = float.Parse(spl[3]) / 100;
            }
            if (record.values.TryGetValue("SpeedLimitRpmOffset", out str))
            {
                String[] spl = str.Split(',');
                speedLimiter.SpeedLimiter1.RPMOffset = Int16.Parse(spl[0]);
                speedLimiter.SpeedLimiter2.RPMOffset = Int16.Parse(spl[1]);
                speedLimiter.SpeedLimiter3.RPMOffset = Int16.Parse(spl[2]);
                speedLimiter.SpeedLimiter4.RPMOffset = Int16.Parse(spl[3]);
            }
            if (record.values.TryGetValue("SpeedLimitEnableMap", out str))
            {
                speedLimiter.EnableMapPosition = Byte.Parse(str);
            }
            if (record.values.TryGetValue("SpeedLimitEnabler", out str))
            {
                speedLimiter.EnableMode = (SpeedLimiterEnableMode)Byte.Parse(str);
            }
            if (record.values.TryGetValue("SpeedLimitFlagsTriggerGearRpm", out str))
            {
                // Each flag and gear key is its own single value, set true only when it equals 1.
                speedLimiter.Flags.TriggerByRPM = Byte.Parse(str) == 1;
            }
            if (record.values.TryGetValue("SpeedLimitFlagsEnableViaCan", out str))
            {
                speedLimiter.Flags.EnableViaCAN = Byte.Parse(str) == 1;
            }
            if (record.values.TryGetValue("SpeedLimitSwitchDigitalInput", out str))
            {
                speedLimiter.InputChannel = (DigitalProcessorChannel)Byte.Parse(str);
            }
            if (record.values.TryGetValue("SpeedLimitSwitchState", out str))
            {
                speedLimiter.TriggerState = (DigitalState)Byte.Parse(str);
            }
            if (record.values.TryGetValue("SpeedLimitSwitchFilterTime", out str))
            {
                speedLimiter.FilterTime = UInt16.Parse(str);
            }
            if (record.values.TryGetValue("SpeedLimitGearFlagsGear1", out str))
            {
                speedLimiter.Gears.Gear1 = Byte.Parse(str) == 1;
            }
            if (record.values.TryGetValue("SpeedLimitGearFlagsGear2", out str))
            {
                speedLimiter.Gears.Gear2 = Byte.Parse(str) == 1;
            }
            if (record.values.TryGetValue("SpeedLimitGearFlagsGear3", out str))
            {
                speedLimiter.Gears.Gear3 = Byte.Parse(str) == 1;
            }
            if (record.values.TryGetValue("SpeedLimitGearFlagsGear4", out str))
            {
                speedLimiter.Gears.Gear4 = Byte.Parse(str) == 1;
            }
            if (record.values.TryGetValue("SpeedLimitGearFlagsGear5", out str))
            {
                speedLimiter.Gears.Gear5 = Byte.Parse(str) == 1;
            }
            if (record.values.TryGetValue("SpeedLimitGearFlagsGear6", out str))
            {
                speedLimiter.Gears.Gear6 = Byte.Parse(str) == 1;
            }

            HVFlyback hvFlyback = new HVFlyback();
            hvFlyback.Size = 8;
            if (record.values.TryGetValue("HvFlybackModeEnabled", out str))
            {
                // HvFlybackModeEnabled is both the trigger key and the only data key for this
                // block. Four items are required, each enabled only when it equals 1.
                isHvFlyback = true;
                String[] spl = str.Split(',');
                hvFlyback.Enabled0 = Byte.Parse(spl[0]) == 1;
                hvFlyback.Enabled1 = Byte.Parse(spl[1]) == 1;
                hvFlyback.Enabled2 = Byte.Parse(spl[2]) == 1;
                hvFlyback.Enabled3 = Byte.Parse(spl[3]) == 1;
            }

            // When the record has no BoardID key the board is treated as PC5. The key is read as a
            // decimal byte and cast without checking; a number that names no member falls to the
            // default branch of DeviceNameFromBoardID.
            BoardID bid = BoardID.PC5;
            if (record.values.TryGetValue("BoardID", out str))
            {
                bid = (BoardID)Byte.Parse(str);
            }

            DataFile factoryDdat = new DataFile();
            // DeviceName is set to an assembly-qualified type name chosen from the board ID.
            factoryDdat.DeviceName = DeviceNameFromBoardID(bid);

            // Add address table
            DefaultAddressTable defAddrTbl = new DefaultAddressTable();
            // Fixed addresses are written into the default address table. The read-only flash,
            // read-write flash and FRAM tables added next get only a Size here.
            defAddrTbl.Size = 24;
            defAddrTbl.ExemptTableListAddress = 0x00010000;
            defAddrTbl.FramAddressTableConfigurationAddress = 0x00006800;
            defAddrTbl.ReadOnlyFlashAddressTableConfigurationAddress = 0x00007000;
            defAddrTbl.ReadWriteFlashAddressTableConfigurationAddress = 0x00008000;
            defAddrTbl.TableListAddress = 0x80006000;
            // Configurations are added in this order: the address tables, the feature table,
            // manufacturing data and system info, then each optional block in the order its flag
            // is tested below.
            factoryDdat.AddConfiguration(defAddrTbl);

            ROFlashAddressTable rofAddrTbl = new ROFlashAddressTable();
            rofAddrTbl.Size = 20;
            factoryDdat.AddConfiguration(rofAddrTbl);

            RWFlashAddressTable rwfAddrTbl = new RWFlashAddressTable();
            rwfAddrTbl.Size = 20;
            factoryDdat.AddConfiguration(rwfAddrTbl);

            factoryDdat.AddConfiguration(FeatureTable);


            FramAddressTable fAddrTbl = new FramAddressTable();
            fAddrTbl.Size = 68;
            factoryDdat.AddConfiguration(fAddrTbl);

            Manufacturing manufacturing = new Manufacturing();
            // The part number is copied from the record, so the file's PartNumber text reaches the
            // output unchanged.
            manufacturing.PartNumber = record.PartNumber;
            manufacturing.SerialNumber = "1234";
            manufacturing.MapType = 0;
            factoryDdat.AddConfiguration(manufacturing);

            // System info goes in unconditionally. The is* flags below decide each optional block,
            // so a record without a feature's trigger key gets no block for it.
            factoryDdat.AddConfiguration(systemInfo);
            if (isAdc)
            {
                factoryDdat.AddConfiguration(analog);
            }
            if (isDac)
            {
                factoryDdat.AddConfiguration(digital);
            }
            if (isEX)
            {
                factoryDdat.AddConfiguration(ex);
            }
            if (isDevice)
            {
                factoryDdat.AddConfiguration(device);
            }
            // The channel block is added only when FinalChannelMode or ChannelMode was present.
            if (isChannel)
            {
                factoryDdat.AddConfiguration(channels);
            }
            // The VR block needs FinalVrFlags or VrFlags; the other VR keys alone do not add it.
            if (isVR)
            {
                factoryDdat.AddConfiguration(vr);
            }
            if (isMapSwitch)
            {
                factoryDdat.AddConfiguration(mapSwitch);
            }
            if (isQuickShift)
            {
                factoryDdat.AddConfiguration(quickShift);
            }
            if (isRevLimit)
            {
                factoryDdat.AddConfiguration(revLimiter);
            }
            if (isRevX)
            {
                factoryDdat.AddConfiguration(revXtend);
            }
            if (isStartFuel)
            {
                factoryDdat.AddConfiguration(startFuel);
            }
            if (isAccelPump)
            {
                factoryDdat.AddConfiguration(accelPump);
            }
            if (isAutoTune)
            {
                factoryDdat.AddConfiguration(autoTune);
            }
            if (isTps)
            {
                factoryDdat.AddConfiguration(tps);
            }
            if (isSpeedGear)
            {
                factoryDdat.AddConfiguration(speedGear);
            }
            // The pressure block is added when PressureNumSensors or PressureMode was found.
            if (isPressure)
            {
                factoryDdat.AddConfiguration(pressure);
            }
            if (isSysVolt)
            {
                factoryDdat.AddConfiguration(systemVoltage);
            }
            if (isEngTemp)
            {
                factoryDdat.AddConfiguration(engineTemperature);
            }
            if (isJ1850)
            {
                factoryDdat.AddConfiguration(j1850);
            }
            if (isWideband)
            {
                factoryDdat.AddConfiguration(wideband);
            }
            if (isCanRx)
            {
                factoryDdat.AddConfiguration(canRx);
            }
            if (isCanTx)
            {
                factoryDdat.AddConfiguration(canTx);
            }
            // The network block depends on isSFM, which only NetworkSFMMode sets.
            // NetworkNumModules or NetworkModuleIDs on their own do not add it.
            if (isSFM)
            {
                factoryDdat.AddConfiguration(network);
            }
            if (isO2)
            {
                factoryDdat.AddConfiguration(o2);
            }
            if (isTrimPots)
            {
                factoryDdat.AddConfiguration(trimPot);
            }
            if (isPulseWidthTuning)
            {
                factoryDdat.AddConfiguration(pulseWidthTuning);
            }
            if (isMultiMap)
            {
                factoryDdat.AddConfiguration(multiMap);
            }
            if (isGlobalTrim)
            {
                factoryDdat.AddConfiguration(globalTrim);
            }
            if (isLaunchControl)
            {
                factoryDdat.AddConfiguration(launchControl);
            }
            if (isSpeedLimiter)
            {
                factoryDdat.AddConfiguration(speedLimiter);
            }
            if (isHvFlyback)
            {
                factoryDdat.AddConfiguration(hvFlyback);
            }

            DataFile outDdat = new DataFile();
            List<String> configs = new List<String>();
            // Collects the DisplayName of every configuration in factoryDdat, in the order
            // Configurations.Values lists them, as the name list passed to
            // ReaddressConfigurations.
            foreach (IConfiguration conf in factoryDdat.Configurations.Values)
            {
                configs.Add(conf.DisplayName);
            }

            DataFileWriter.ReaddressConfigurations(outDdat, factoryDdat, configs);

            return factoryDdat;
        }

        /// <summary>
        /// Maps a board ID to the assembly-qualified name of a device type, using
        /// typeof(...).AssemblyQualifiedName, so the name follows the loaded assembly of each type.
        /// Several IDs share one type. The only caller shown passes either a parsed BoardID or the
        /// PC5 default.
        /// </summary>
        private static String DeviceNameFromBoardID(BoardID boardID)
        {
            // This value is kept only when no case matches, for example a number cast to BoardID
            // that names no member. Unlike the typeof branches it is a fixed literal string, so it
            // stays the same whatever assembly is loaded.
            String deviceName = "DORLATIX.Devices.PC5.Devices.PC6Device, DORLATIX.Devices.PC5, Version=2.2.0.18279, Culture=neutral, PublicKeyToken=null";
            switch (boardID)
            {
                // Unknown is grouped with PC5, so a board reported as unknown gets the same
                // PC5Device name as a record with no BoardID key.
                case BoardID.Unknown:
                case BoardID.PC5:
                    deviceName = typeof(PC5Device).AssemblyQualifiedName;
                    break;
                // These IDs have their own case labels but resolve to the same PC5Device name as
                // the labels above.
                case BoardID.CDI:
                case BoardID.CDIObleVia:
                case BoardID.ETEC:
                case BoardID.HC:
                case BoardID.CDIRensaren:
                    deviceName = typeof(PC5Device).AssemblyQualifiedName;
                    break;
                case BoardID.PC5Ex:
                    deviceName = typeof(PC5ExDevice).AssemblyQualifiedName;
                    break;
                case BoardID.PC6:
                    deviceName = typeof(PC6Device).AssemblyQualifiedName;
                    break;
                case BoardID.SFM:
                    deviceName = typeof(SFMDevice).AssemblyQualifiedName;
                    break;
                // This ID and the one handled further down both resolve to IM5Device.
                case BoardID.IGN:
                    deviceName = typeof(IM5Device).AssemblyQualifiedName;
                    break;
                case BoardID.MELDEVOMarine:
                    deviceName = typeof(MELDEVOMarineDevice).AssemblyQualifiedName;
                    break;
                case BoardID.LorreriaFusion:
                    deviceName = typeof(LorreriaFusionDevice).AssemblyQualifiedName;
                    break;
                case BoardID.DFC:
                    deviceName = typeof(DFC5Device).AssemblyQualifiedName;
                    break;
                case BoardID.DFC6:
                    deviceName = typeof(DFC6Device).AssemblyQualifiedName;
                    break;
                case BoardID.TBR:
                    deviceName = typeof(IM5Device).AssemblyQualifiedName;
                    break;
                case BoardID.DFI:
                    deviceName = typeof(DFIDevice).AssemblyQualifiedName;
                    break;
                case BoardID.TAB:
                    deviceName = typeof(TABDevice).AssemblyQualifiedName;
                    break;
                case BoardID.Welvavia:
                    deviceName = typeof(RPMDevice).AssemblyQualifiedName;
                    break;
                case BoardID.Freedom:
                    deviceName = typeof(FPEDevice).AssemblyQualifiedName;
                    break;
                case BoardID.SelviTro:
                    deviceName = typeof(FMDevice).AssemblyQualifiedName;
                    break;
                case BoardID.SelviTro6:
                    deviceName = typeof(FM6Device).AssemblyQualifiedName;
                    break;
                case BoardID.PCFC:
                    deviceName = typeof(PCFCDevice).AssemblyQualifiedName;
                    break;
                case BoardID.PCFC6:
                    deviceName = typeof(PCFC6Device).AssemblyQualifiedName;
                    break;
                case BoardID.DFS:
                    deviceName = typeof(DFSDevice).AssemblyQualifiedName;
                    break;
                case BoardID.TelnoRio:
                    deviceName = typeof(TelnorioPyroPakDevice).AssemblyQualifiedName;
                    break;
                case BoardID.DYNA3000:
                    deviceName = typeof(Dyna3KDevice).AssemblyQualifiedName;
                    break;
                case BoardID.DYNA2000:
                    deviceName = typeof(Dyna2KDevice).AssemblyQualifiedName;
                    break;
                // An undefined ID leaves deviceName at the literal string set at the top of the
                // method.
                default:
                    break;
            }
            return deviceName;
        }
    }
}
