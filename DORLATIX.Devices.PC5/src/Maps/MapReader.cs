/*
 * Builds a PVMDevice map by combining configuration values from a data file with table, axis and
 * note data read live from device memory. GetDeviceMap first copies limits from the Device,
 * AutoTune, EX, feature, Network, Wideband and SystemInfo configurations, re-reading the data file
 * from the device when the Device configuration is absent. It then uses the Default Address Table
 * to read the table header list. Each header's axes and cell values are decoded into PVMTable
 * objects, and tables and axes at the same memory address are shared. Finally it reads the note
 * text for each table position, with bit 31 set on header addresses before each memory read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Maps;
using DORLATIX.Maps.PVM;

namespace DORLATIX.Devices.PC5.Maps
{
	public static class MapReader
	{
		/// <summary>
		/// Eight-byte list descriptor: a header count in bytes 0–3 and the address of the first
		/// 16-byte header in bytes 4–7, both decoded with BitConverter in the machine's byte order.
		/// </summary>
		struct TableHeaderList
		{
			public int NumberOfHeaders;
			public int TableHeaderAddress;
			
			public static TableHeaderList FromBinary(byte[] data)
			{
				return new TableHeaderList() { NumberOfHeaders = BitConverter.ToInt32(data, 0), TableHeaderAddress = BitConverter.ToInt32(data, 4) };
			}
		}
		
		/// <summary>
		/// Throws when the Device configuration is still missing after a reload or when the Default
		/// Address Table is missing; everything after the configuration reads needs the device to
		/// answer ReadMemory.
		/// </summary>
		public static PVMDevice GetDeviceMap(DataFile dataFile, BaseDevice device, PVMDeviceType type)
		{
			PVMDevice map = new PVMDevice(type);
			
			var deviceConfig = dataFile.GetConfigurationByType(typeof(Configs.Device)) as Configs.Device;
			
			if(deviceConfig == null)
			{
				// The reloaded file replaces dataFile, so every later configuration lookup in this
				// method uses it.
				dataFile = device.ReadDataFile(deviceConfig == null); // only makes sense with devices connected because this logic tries finding what is missing
				deviceConfig = dataFile.GetConfigurationByType(typeof(Configs.Device)) as Configs.Device;
			}
			
			if (deviceConfig == null)
				throw new Exception("Error Getting Map. The " + device.DisplayName + " datafile is missing the \"Device\" configuration.");
			else
			{
				// NOTE this should really be done with a serializer rather than hardcoded
				// there are bad versions of this type that exist
				map.DSThreshold = (int)deviceConfig.DualSlopeThreshold;
				map.DSSlope = (int)deviceConfig.DualSlopeStepSize;
				// NOTE: these values are multiplied after they are denormalized for PV
				map.MaxFuelEnleanment = deviceConfig.MaximumFuelEnleanment; 
				map.MaxFuelEnrichment = deviceConfig.MaximumFuelEnrichment;
				map.MaxIgnitionAdvancement = deviceConfig.MaximumIgnitionAdvance;
				map.MaxIgnitionRetard = deviceConfig.MaximumIgnitionRetard;
			}

			// read auto tune config
			var autoTuneConfig = dataFile.GetConfigurationByType(typeof(AutoTune)) as AutoTune;
			// Auto tune limits are optional; when the configuration is missing they keep whatever
			// the PVMDevice constructor set.
			if (autoTuneConfig != null)
			{
				map.MaxAutoTuneFuelEnleanment = autoTuneConfig.MaximumFuelEnleanment;
				map.MaxAutoTuneFuelEnrichment = autoTuneConfig.MaximumFuelEnrichment;
				map.MaxTargetAFR = autoTuneConfig.MaximumTargetAFR;
				map.MinTargetAFR = autoTuneConfig.MinimumTargetAFR;
			}

			// read EX config
			var exConfig = dataFile.GetConfigurationByType(typeof(EX)) as EX;
			if (exConfig != null)
			{
				map.MinExRPM = exConfig.MinimumRPM;
				map.MaxExRPM = exConfig.MaximumRPM;
				map.MinExTPS = exConfig.MinimumTPS;
				map.MaxExTPS = exConfig.MaximumTPS;
				map.MaxFuelAdjust = exConfig.maxFuelChange;
				map.MinFuelAdjust = exConfig.minFuelChange;
				map.MaxIgnAdjust = exConfig.maxIgnChange;
				map.MinIgnAdjust = exConfig.minIgnChange;
			}
			else
			{
				// Without an EX configuration all four EX bounds get their type's largest value,
				// while the fuel and ignition adjust limits are left as constructed.
				map.MinExTPS = float.MaxValue;
				map.MaxExTPS = float.MaxValue;

				// NOTE: this must remain uint because FLT_MAX cannot convert
				map.MinExRPM = uint.MaxValue;
				map.MaxExRPM = uint.MaxValue;
			}

			var featureConfig = dataFile.GetConfigurationByName("Feature Address Table") as Configuration;

			// check again for Auto Tune
			if (featureConfig != null)
			{
				// AutoTuneEnabled comes from the feature flags whether or not the AutoTune
				// configuration above was found.
				var flagsConfig = featureConfig.GetValue("Flags") as FeatureFlags;
				if (flagsConfig != null)
				{
					map.AutoTuneEnabled = (bool)flagsConfig.GetValue("AutoTune");
				}
			}

			var networkConfig = dataFile.GetConfigurationByName("Network") as Configuration;

			// check if advanced sfm is enabled in 2+1
			if (networkConfig != null)
			{
				// Bit n of MapPosition0to31 marks position n, and only positions 1 and 2 are
				// checked, e.g. a value of 0b110 sets both flags and 0b010 only position 1.
				var sfmMode = (networkConfig as Network).SFMMode;
				if ((sfmMode.MapPosition0to31 & (1 << 1)) != 0)
					map.MapPosition1SFMAdvanced = true;
				if ((sfmMode.MapPosition0to31 & (1 << 2)) != 0)
					map.MapPosition2SFMAdvanced = true;
			}
			
			var wideband = dataFile.GetConfigurationByType(typeof(Wideband)) as Wideband;
			if (wideband != null)
			{
				MapHelper.PopulateWidebandInfo(wideband, map.WidebandInfo);
			}
			
			var systemInfo = dataFile.GetConfigurationByType(typeof(SystemInfo)) as SystemInfo;
			if (systemInfo != null)
			{
				MapHelper.PopulateSystemInfo(systemInfo, map.SystemInfo);
			}
			
			// MapType comes from the live device info rather than from the data file, and the cast
			// requires a PC5DeviceInfo.
			map.MapType = ((PC5DeviceInfo)device.GetInfo()).MapType;

			var defaultAddressTable = dataFile.GetConfigurationByType(typeof(DefaultAddressTable)) as DefaultAddressTable;

			if (defaultAddressTable == null)
				throw new Exception("Unable to read a map due to missing 'Default Address Table'");
			
			// read pvm
			var tableList = TableHeaderList.FromBinary(device.ReadMemory(defaultAddressTable.TableListAddress, 8));

			// If any of the top four bits of the count is set, the map is marked locked and bit 31
			// is cleared before the count sizes the header read.
			if ((tableList.NumberOfHeaders & unchecked((int)0xF0000000)) != 0)
			{
				// lock the map (SFM Bridge spoofing this value from a read command)
				map.mapLocked = true;
				// remove flag bits for reading the memory below
				tableList.NumberOfHeaders &= 0x7FFFFFFF;
			}
			
			// A count of zero or below reads no tables and no notes, so the map returns with
			// configuration values only.
			if (tableList.NumberOfHeaders > 0)
			{
				PVMTableHeader[] headerList = new PVMTableHeader[tableList.NumberOfHeaders];
				
				// All headers are fetched in one read of 16 bytes each (5 headers read 80 bytes)
				// and then split into 16-byte slices for PVMTableHeader.FromBinary.
				byte[] headerListData = device.ReadMemory((uint)(tableList.TableHeaderAddress | 0x80000000), (uint)(16 * tableList.NumberOfHeaders));
				
				for (int index = 0; index < tableList.NumberOfHeaders; ++index)
				{
					byte[] headerData = new byte[16];
					System.Buffer.BlockCopy(headerListData, 16 * index, headerData, 0, 16);
					headerList[index] = PVMTableHeader.FromBinary(headerData);
				}
				
				foreach (var header in headerList)
				{
					PVMTable table = null;
					
					// Headers that share a DataAddress describe one table: only the first builds
					// and reads it, and every header then adds its channel and gear to that table.
					table = map.Tables.FirstOrDefault((t) => {
					                                  	return t.Address == header.DataAddress;
					                                  });
					
					if (table == null)
					{
						table = new PVMTable();
						
						table.Address = header.DataAddress;
						table.Position = (int)header.Position; // this is only meaningful for certain map types
						table.TableClass = header.TableClass;
						table.Dimension = header.Dimension;
						table.Channel = header.Channel;
						
						// read transposed
						PVMAxis xAxis = map.Axes.FirstOrDefault((a) => { return a.Address == header.XAxisAddress; } );

						if (xAxis == null)
						{
							xAxis = PVMAxis.FromBinary(device.ReadMemory((uint)(header.XAxisAddress | 0x80000000), 192));
							xAxis.Address = header.XAxisAddress;
							map.Axes.Add(xAxis);
						}
						
						PVMAxis yAxis = null;

						// Only two-dimensional tables have a Y axis; otherwise yAxis stays null
						// and the table is one column wide.
						if (header.Dimension == TableDimension.X_AXIS_AND_Y_AXIS)
						{
							yAxis = map.Axes.FirstOrDefault((a) => { return a.Address == header.YAxisAddress; } );
							if (yAxis == null)
							{
								yAxis = PVMAxis.FromBinary(device.ReadMemory((uint)(header.YAxisAddress | 0x80000000), 192));
								yAxis.Address = header.YAxisAddress;
								map.Axes.Add(yAxis);
							}
						}
						
						TableChannelInfo channelInfo = PVMTable.GetChannelInfo(header.Channel);

						// The first array dimension follows the X axis and the second the Y axis:
						// an X axis of 4 values and a Y axis of 3 give x = 3, y = 4 and Values[4,
						// 3].
						int x = 1, y = xAxis.Values.Length;

						if (yAxis != null) // Since this is being Transposed, x and y are assigned this way.
						{
							x = yAxis.Values.Length;
						}

						table.Values = new float[y, x];

						int valueSize = 0;
						
						// Byte length of the table in memory from the cell width: 8-bit and
						// ADVANCE cells take 1 byte, 16-bit cells 2, float and 32-bit cells 4, so
						// a 4 by 3 SIGNED_INT_16 table reads 24 bytes; other channel types throw
						// before any read.
						switch (channelInfo.ChannelType)
						{
							case TableChannelType.UNSIGNED_INT_08:
							case TableChannelType.SIGNED_INT_08:
							case TableChannelType.ADVANCE:
								valueSize = x * y;
								break;
							case TableChannelType.UNSIGNED_INT_16:
							case TableChannelType.SIGNED_INT_16:
								valueSize = x * y * 2;
								break;
							case TableChannelType.FLOAT:
							case TableChannelType.SIGNED_INT_32:
								valueSize = x * y * 4;
								break;
                            default:
								throw new PVMException("Unsupported table channel type");
						}
						
						byte[] tableData = device.ReadMemory((uint)(header.DataAddress | 0x80000000), (uint)valueSize);
						
						// index walks tableData in storage order, where X-axis cells are
						// contiguous: with a 4-value X axis, cell [ix, iy] is cell number iy * 4 +
						// ix.
						int index = 0;

						// Once again, transposed.
						for (int iy = 0; iy < x; ++iy)
						{
							for (int ix = 0; ix < y; ++ix)
							{
								// Each case divides the raw value by 10^Precision and rounds to
								// Precision decimals, e.g. Precision 1 and raw 125 give 12.5;
								// index advances by the cell width and continue moves on to the
								// next cell.
								switch (channelInfo.ChannelType)
								{
									case TableChannelType.UNSIGNED_INT_08:
                                        table.Values[ix, iy] = (float)Math.Round(((uint)tableData[index++]) / Math.Pow(10, channelInfo.Precision), channelInfo.Precision);
                                        continue;
									case TableChannelType.SIGNED_INT_08:
                                        table.Values[ix, iy] = (float)Math.Round(((int)(sbyte)tableData[index++]) / Math.Pow(10, channelInfo.Precision), channelInfo.Precision);
                                        continue;
									case TableChannelType.ADVANCE:
										// ADVANCE stores a byte offset by 100, so with Precision 0
										// a raw 130 is 30 and a raw 90 is -10; above DSThreshold
										// the excess is multiplied by DSSlope, e.g. threshold 20
										// and slope 2 turn 30 into 20 + 10 * 2 = 40.
										float advance = (float)Math.Round(((uint)tableData[index++]) / Math.Pow(10, channelInfo.Precision), channelInfo.Precision) - 100.0f;

                                            // Apply DualSlope after it's normalized to the [0, 100) range
                                            if (advance > map.DSThreshold)
                                            {
                                                float t = advance;
                                                advance = map.DSThreshold;
                                                advance += ((t - map.DSThreshold) * map.DSSlope);
                                            }
                                            table.Values[ix, iy] = advance;
										continue;
									case TableChannelType.UNSIGNED_INT_16:
										table.Values[ix, iy] = (float)Math.Round(BitConverter.ToUInt16(tableData, index) / Math.Pow(10, channelInfo.Precision), channelInfo.Precision);
										index += 2;
										continue;
									case TableChannelType.SIGNED_INT_16:
										table.Values[ix, iy] = (float)Math.Round(BitConverter.ToInt16(tableData, index) / Math.Pow(10, channelInfo.Precision), channelInfo.Precision);
										index += 2;
										continue;
									case TableChannelType.FLOAT:
										table.Values[ix, iy] = (float)Math.Round(BitConverter.ToSingle(tableData, index) / Math.Pow(10, channelInfo.Precision), channelInfo.Precision);
										index += 4;
										continue;
                                    case TableChannelType.SIGNED_INT_32:
										table.Values[ix, iy] = (float)Math.Round(BitConverter.ToInt32(tableData, index) / Math.Pow(10, channelInfo.Precision), channelInfo.Precision);
										index += 4;
										continue;
								}
							}
						}

						table.XAxis = xAxis;
						table.YAxis = yAxis;

						map.Tables.Add(table);
					}
					
					// Runs for new and shared tables alike, so a table's channels and gears
					// accumulate over every header that points at it; TableId is read as a gear
					// value.
					table.ApplyChannels(PVMTable.GetDeviceChannelIndex(header.Channel));
					table.ApplyGears((PVMTableGear)(int)header.TableId);
				}
				
				// Distinct table positions in order of first appearance in map.Tables; one note
				// slot is allocated per position.
				List<int> positions = new List<int>();

				foreach (var table in map.Tables)
				{
					if (!positions.Contains(table.Position))
						positions.Add(table.Position);
				}
				
				if (positions.Count > 0)
				{
					map.Notes = new PVMDeviceNotes[positions.Count];
					
					int index = 0;
					
					// The Three Plus variants and PV3 keep 256-byte note slots from 0x80007800,
					// one per position starting at 1, e.g. position 2 reads 0x80007900; other
					// device types leave every Notes entry null.
					if (type == PVMDeviceType.THREE_PLUS_DASH || type == PVMDeviceType.ThREE_PLUS || type == PVMDeviceType.PV3)
					{
						foreach (int position in positions)
						{
							byte[] memory = device.ReadMemory((uint)(0x80007800 + ((position - 1) * 256)), 256);
							
							if (memory != null)
							{
								map.Notes[index] = new PVMDeviceNotes();
								// Decoded as UTF-8 over the whole slot, then cut at the first null
								// character so that unused slot bytes are dropped.
								map.Notes[index].Notes = System.Text.Encoding.UTF8.GetString(memory);
								map.Notes[index].position = position;

								if (!string.IsNullOrEmpty(map.Notes[index].Notes))
								{
									// Truncate the notes to the first null character
									int index0 = map.Notes[index].Notes.IndexOf("\0");
									if (index0 >= 0)
										map.Notes[index].Notes = map.Notes[index].Notes.Remove(index0);
								}
							}
							
							// index advances even when a read returns null, which keeps Notes
							// aligned with positions and leaves that entry null.
							index++;
						}
					}
					else if (type == PVMDeviceType.CMDM)
					{
						for (int posIndex = 0; posIndex < positions.Count; ++posIndex)
						{
							byte[] memory = null;
							// CMDM uses 128-byte slots from the same base, so position 2 reads
							// 0x80007880.
							memory = device.ReadMemory((uint)(0x80007800 + ((positions[posIndex] - 1) * 128)), 128);
							
							if (memory != null)
							{
								map.Notes[index] = new PVMDeviceNotes();
								map.Notes[index].Notes = System.Text.Encoding.UTF8.GetString(memory);
								map.Notes[index].position = positions[posIndex];

								if (!string.IsNullOrEmpty(map.Notes[index].Notes))
								{
									// Truncate the notes to the first null character
									int index0 = map.Notes[index].Notes.IndexOf("\0");
									if (index0 >= 0)
										map.Notes[index].Notes = map.Notes[index].Notes.Remove(index0);
								}
							}
							
							index++;
						}
					}
				}
			}

			return map;
		}
	}
}
