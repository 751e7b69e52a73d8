/*
 * Assembles one memory image from up to three networked modules (PC5, IM5 and SFM), reads a tuning
 * definition out of that image, and imports map tables into it. Each module gets its own
 * 0x30000-byte slot in the image, and every device address is mapped into a slot through
 * ToFileOffset. CreateStk reads each contributing device into its slot. CreateDefinition clones a
 * PC5 template definition and adds one table definition per table header it finds in each present
 * module, tagging each with a TableInfo. ImportMaps uses those tags to match map tables to
 * definitions and merges values in through ApplyTable, and WriteImage sends each present module's
 * FRAM block back to its device.
 */
using DORLATIX.Channels;
using DORLATIX.Design.Delegates;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.PC5.Drivers;
using DORLATIX.Extensibility;
using DORLATIX.Maps;
using DORLATIX.Maps.PVM;
using DORLATIX.Reflash.control;
using DORLATIX.Reflash.data;
using DORLATIX.Reflash.definition;
using DORLATIX.Reflash.definition.configuration;
using DORLATIX.Reflash.files.security;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace DORLATIX.Devices.PC5.C3.PC5Network
{
	public class PC5DefinitionAdapter
	{
		/// <summary>
		/// Array order fixes the slot index used by ToFileOffset and the order in which CreateStk
		/// and CreateDefinition visit the modules: PC5 is slot 0, IM5 slot 1 and SFM slot 2.
		/// </summary>
		static readonly SourceTypeID[] types = new SourceTypeID[] { SourceTypeID.PC5, SourceTypeID.IM5, SourceTypeID.SFM };

		const int SYS_BOOT_INFO_SIZE = 32;
		const int MODULE_EMPTY_SUM = 0x1FE0;
		const int FRAM_START = 0x0000;
		const int FRAM_SIZE = 0x8000;
		const int FLASH_START = 0x8000;
		const int FLASH_SIZE =0x28000;
		/// <summary>
		/// A slot holds FRAM followed by flash, so 0x8000 + 0x28000 = 0x30000; three slots need
		/// 0x90000 bytes, which is the size CreateStk allocates.
		/// </summary>
		const int MODULE_SIZE = 0x30000;
		/// <summary>
		/// Device address of the boot-info block; after mapping it lands at 0xC000 inside each
		/// slot's flash region, which is where IsModulePresent looks for the presence marker.
		/// </summary>
		const int SYS_BOOT_INFO_MODULE_ADDRESS = 0x4000;


		static Dictionary<SourceTypeID, SourceTypeID> c3DeviceTypes = new Dictionary<SourceTypeID, SourceTypeID>()
		{
			{types[0],SourceTypeID.Undefined},
		};
		/// <summary>
		/// Holds what CreateDefinition learned about one table from one or more headers that share
		/// the same data address. It is stored in TableDefinition.Tag so ImportMaps can read back
		/// the map position, cylinders, gears, class and X-axis channel.
		/// </summary>
		private class TableInfo
		{
			public TableInfo() {
				this.Cylinders = new HashSet<int>();
				this.Gears = new HashSet<int>();
			}

			public HashSet<int> Cylinders { get; private set; }
			public HashSet<int> Gears { get; private set; }

			public int MapPosition { get; set; }
			public bool is3D { get; set; }
			public int XHeaderAddress { get; set; }
			public int YHeaderAddress { get; set; }
			public DORLATIX.Maps.PVM.TableClass TableClass { get; internal set; }
			public AxisChannel XAxisType { get; internal set; }
		}

		/// <summary>
		/// Gear bit n stands for gear n+1, so 0x05 selects gears 1 and 3.
		/// </summary>
		[Flags]
		public enum PVMTableGear: int
		{
			None = 0,
			Gear1 = (1 << 0),
			Gear2 = (1 << 1),
			Gear3 = (1 << 2),
			Gear4 = (1 << 3),
			Gear5 = (1 << 4),
			Gear6 = (1 << 5)
		}

		/// <summary>
		/// Values are the raw channel byte of a table header; CreateDefinition maps them to
		/// cylinders.
		/// </summary>
		public enum PVMTableChannel : int
		{
			None = 0,
			FuelAdjustment0 = 0xD0,
			FuelAdjustment1 = 0xD1,
			FuelAdjustment2 = 0xD2,
			FuelAdjustment3 = 0xD3,

			IgnitionAdjustment0 = 0xD4,
			IgnitionAdjustment1 = 0xD5,
			IgnitionAdjustment2 = 0xD6,
			IgnitionAdjustment3 = 0xD7,

			LearnedShortTermTrim0 = 0x7A,
			LearnedShortTermTrim1 = 0x7B,
			TargetAFR0 = 0x7C,
			TargetAFR1 = 0x7D,
			LearnedLongTermTrim0 = 0x7E,
			LearnedLongTermTrim1 = 0x7F,

		}

		public C3Device Device { get; private set; }

		public PC5DefinitionAdapter(C3Device device)
		{
			this.Device = device;
		}

		/// <summary>
		/// Maps a device address to an offset in the combined image: FRAM addresses (0x80000000 and
		/// up) start at 0 in a slot, and flash addresses are shifted up by 0x8000; then the slot
		/// base is added. For example, IM5 0x80000010 gives 0x10 + 0x30000 = 0x30010, and SFM flash
		/// 0x4000 gives 0xC000 + 0x60000 = 0x6C000. Any source type outside the three modules
		/// throws NotSupportedException.
		/// </summary>
		static public uint ToFileOffset(SourceTypeID id, uint address)
		{
            if (address >= 0x80000000)
            {
                address -= 0x80000000;
            }
            else
            {
                address += 0x8000;
            }

            switch(id)
            {
				case DORLATIX.Channels.SourceTypeID.PC5:
					break;
				case DORLATIX.Channels.SourceTypeID.IM5:
					address += MODULE_SIZE;
					break;
				case DORLATIX.Channels.SourceTypeID.SFM:
					address += MODULE_SIZE*2;
					break;
				default:
					throw new NotSupportedException();
            }

			return address;
		}


        /// <summary>
        /// Reads FRAM and flash from every contributing device into a fresh 0x90000-byte image. The
        /// progress delegate, when given, receives a status text before each read.
        /// </summary>
        public BaseFile CreateStk(ProgressDelegate pd = null)
        {
			ProtectedByteArray pbmStk = new ProtectedByteArray(0x90000, false);
			foreach(SourceTypeID ty in types )
            {
				for (int i = 0; i < SYS_BOOT_INFO_SIZE; i++)
				{
					// Marks each slot's boot-info byte as 0xFF first. A contributing module's
					// flash read later overwrites it, while slots with no device keep 0xFF, so
					// IsModulePresent reports them absent.
					pbmStk[(int)ToFileOffset(ty,SYS_BOOT_INFO_MODULE_ADDRESS)] = 0xFF;
				}
			}

			foreach (var deviceId in this.Device.contributers)
            {
				BaseDevice dev = DeviceService.GetDevice(deviceId) as BaseDevice;
				if (pd != null)
				{
					pd(0, string.Format("Reading {0} FRAM", dev.DisplayName));
				}
				var fram = dev.ReadMemory(0x80000000, FRAM_SIZE);
				lock (pbmStk)
				{
					// FRAM read from device address 0x80000000 maps to offset 0 of the device's
					// slot.
					pbmStk.PutBlock(fram, (int)ToFileOffset((SourceTypeID)deviceId.Type, 0x80000000));
				}
				var driver = dev.GetDriver() as BaseDriver;
				byte[] flash = null;
				if (pd != null)
				{
					pd(0, string.Format("Reading {0} FLASH", dev.DisplayName));
				}
				// CAN devices are read in chunks of at most 1024 bytes, for 0x28000 / 1024 = 160
				// blocks. The offset advances by the count actually returned, so a short read is
				// resumed from where it stopped.
				if (driver is BaseCanDriver)
				{
					flash = new byte[FLASH_SIZE];
					int offset = 0;
					while (offset < FLASH_SIZE)
					{
						int size = FLASH_SIZE - offset;
						if (size > 1024)
						{
							size = 1024;
						}
						if (pd != null)
						{
							pd(0, string.Format("Reading {0} FLASH block {1} of {2}", dev.DisplayName, offset / 1024, FLASH_SIZE / 1024));
						}
						var b = dev.ReadMemory((uint)offset, (uint)size);
						Buffer.BlockCopy(b, 0, flash, offset, b.Length);
						offset += b.Length;
					}
				}
				else if (driver is BaseUsbDriver)
				{
					// USB devices return the whole flash region in one read.
					flash = dev.ReadMemory(0x00000000, FLASH_SIZE);
				}
				lock (pbmStk)
				{
					// Flash from device address 0 lands 0x8000 into the slot, just after the FRAM
					// block.
					pbmStk.PutBlock(flash, (int)ToFileOffset((SourceTypeID)deviceId.Type, 0x00000000));
				}
            }
			pbmStk.Lock();
			return new BaseFile()
			{
				Image = pbmStk,
				Name = "Power Commander 5",
				TuneCompatibility = "PC5",
				ChecksumCompatibility = ""
			};
        }

         /// <summary>
         /// Builds a definition for a stack image by cloning the registered definition whose
         /// TuneCompatibility is "PC5". Absent modules are skipped. For IM5 and SFM the "pc5"
         /// template tables are copied under their own qualifier. The image's table header list
         /// then becomes per-table definitions. Last, tables flagged for null address or null
         /// relation are removed, and a gear calibration adapter is added when the speed-gear
         /// config table exists.
         /// </summary>
         static public DORLATIX.Reflash.definition.ECUDefinition CreateDefinition(BaseFile file)
        {
			var def = DefinitionManager.GetAllDefinitions().Where(d=>d.TuneCompatibility == "PC5").FirstOrDefault().Clone() as DORLATIX.Reflash.definition.ECUDefinition;

			foreach ( var ty in types )
			{
				var cylindersGearsTables = new Dictionary<int, TableInfo>();
				if (!IsModulePresent(ty, file.Image))
				{
					continue;
				}

				// The qualifier is the lowercase module name and is spliced into every query key
				// below, e.g. "tbl_im5_num_cylinders".
				string qualifier = null;
				if (ty == SourceTypeID.PC5)
				{
					qualifier = "pc5";
				}
				else if (ty == SourceTypeID.IM5)
				{
					qualifier = "im5";
				}
				else if (ty == SourceTypeID.SFM)
				{
					qualifier = "sfm";
				}
				// clone the tables and modify their name and reference
				if (ty != SourceTypeID.PC5)
				{
					var clones = new List<TableDefinition>();
					foreach (var td in def.TableDefinitions.Where(table=>table.Key.Contains("pc5")).Select(td=>td.Value))
					{
						// Every name, group, relation and child reference is rewritten from "pc5"
						// to the qualifier so the copies point at each other rather than at the
						// PC5 originals; for example, group "PC5 Config" becomes "IM5 Config".
						var clone = td.Clone() as TableDefinition;
						clone.IDName = clone.IDName.Replace("pc5", qualifier);
						clone.Name = clone.Name.Replace("pc5", qualifier);
						clone.Group = clone.Group.Replace("pc5", qualifier);
						clone.Group = clone.Group.Replace("PC5", qualifier.ToUpper());
						if (clone.AddressString != null)
						{
							clone.AddressString = clone.AddressString.Replace("pc5", qualifier);
						}
						if (clone.Rel != null)
						{
							clone.Rel = clone.Rel.Replace("pc5", qualifier);
						}
						foreach (var child in clone.Children.ToArray())
						{
							clone.Children.Remove(child);
							clone.Children.Add(child.Replace("pc5", qualifier));
						}
                        // Tables flagged "moduleoffset" are shifted to this module's FRAM slot
                        // base, which is 0x30000 for IM5 and 0x60000 for SFM.
                        if (clone.Flags.Contains("moduleoffset"))
                        {
							clone.FinalAddressOffset = (int)ToFileOffset(ty,0x80000000);
						}
						if (clone.X_Axis.Flags.Contains("moduleoffset"))
						{
							clone.X_Axis.FinalAddressOffset = (int)ToFileOffset(ty, 0x80000000);
						}
						if (clone.Y_Axis.Flags.Contains("moduleoffset"))
						{
							clone.Y_Axis.FinalAddressOffset = (int)ToFileOffset(ty, 0x80000000);
						}
						clones.Add(clone);
							
					}
					foreach (var clone in clones)
                    {
						def.TableDefinitions.Add(clone.IDName, clone);
					}
				}



				// The wideband module count decides which channel-to-cylinder lists are filled:
				// with 1 only channel 1, with 2 or more both. Each cylinder flag is queried by
				// 1-based number, and the set cylinders are recorded as 1-based.
				int num_tables = def.Query($"@ after tbl_{qualifier}_cfg_wideband_num_modules[0,0]", file.Image);
				var tableChan1Cylinders = new HashSet<int>();
				var tableChan2Cylinders = new HashSet<int>();
				int numCylinders = def.Query($"@ after tbl_{qualifier}_num_cylinders[0,0]", file.Image);
				if (num_tables >0)
				{
					for (int cyl = 0; cyl < numCylinders; cyl++)
					{
						if (Convert.ToBoolean( def.Query($"@ after tbl_{qualifier}_cfg_wideband_chan1_cylflag_"+(cyl+1), file.Image)))
						{
							tableChan1Cylinders.Add(cyl + 1);
						}		
					}
				}
				if (num_tables > 1)
				{
					for (int cyl = 0; cyl < numCylinders; cyl++)
					{
						if (Convert.ToBoolean(def.Query($"@ after tbl_{qualifier}_cfg_wideband_chan2_cylflag_" + (cyl + 1), file.Image)))
						{
							tableChan2Cylinders.Add(cyl + 1);
						}
					}
				}

				// The header count and list start come from the image itself; each header is 16
				// bytes, so header n starts at tableListStart + 16·n.
				int numHeaders = def.Query($"@ after tbl_{qualifier}_table_list_count[0,0]", file.Image);
				int tableListStart = def.Query($"@@ after tbl_{qualifier}_table_list_start_addr[0,0]", file.Image);

				for (int headerCount = 0; headerCount < numHeaders; headerCount++)
				{
					var begin = (headerCount * 16) + tableListStart;
					var header = file.Image.GetBlock(begin, 16);
					// Header byte 0 packs bits 0–5 as the map position, bit 6 as in-use and bit 7
					// as 3D. For example, 0xC3 means position 3, in use and 3D.
					int mapPosition = header[0] & 0x3F;
					bool inUse = (header[0] & 0x40) != 0;
					int dim = (header[0] & 0x80)>>7;
					if ( !inUse)
                    {
						// The first header that is not in use ends the list; any headers after it
						// are ignored.
						break;
                    }
					var tableClass = (DORLATIX.Maps.PVM.TableClass)header[1];
					// On the SFM a secondary fuel class is read as the second secondary type, so
					// it resolves to a different template table.
					if (tableClass == DORLATIX.Maps.PVM.TableClass.TableFuelAdjustSecondaryType && ty == SourceTypeID.SFM)
                    {
						tableClass = DORLATIX.Maps.PVM.TableClass.TableFuelAdjustSecondaryType2;
					}
					PVMTableGear gear = (PVMTableGear)header[2];
					PVMTableChannel chan = (PVMTableChannel)header[3];
					// Bytes 4–15 hold three device addresses, each mapped into this module's slot.
					// The first is the X-axis header, the second is stored as the Y-axis header,
					// and the third is the table data address, which keys cylindersGearsTables.
					int headerAddress = (int)ToFileOffset(ty ,BitConverter.ToUInt32(header, 4));
					int xLink = (int)ToFileOffset(ty, BitConverter.ToUInt32(header, 8));
					int yLink = (int)ToFileOffset(ty, BitConverter.ToUInt32(header, 12));

					var numXAxis = file.Image[headerAddress];
					var xType = file.Image[headerAddress + 1];

					// Fuel and ignition adjustment channels 0–3 select cylinders 1–4. AFR and trim
					// channels are handled by the second switch below. Any other channel leaves
					// -1, which the default case adds.
					int cyl =-1;
					switch(chan)
                    {
                        case PVMTableChannel.FuelAdjustment0:
                        case PVMTableChannel.IgnitionAdjustment0:
							cyl = 1;
							break;
						case PVMTableChannel.FuelAdjustment1:
						case PVMTableChannel.IgnitionAdjustment1:
							cyl = 2;
							break;
						case PVMTableChannel.FuelAdjustment2:
						case PVMTableChannel.IgnitionAdjustment2:
							cyl = 3;
							break;
						case PVMTableChannel.FuelAdjustment3:
						case PVMTableChannel.IgnitionAdjustment3:
							cyl = 4;
	                     	break;
						case PVMTableChannel.TargetAFR0:
						case PVMTableChannel.LearnedLongTermTrim0:
						case PVMTableChannel.LearnedShortTermTrim0:
							break;
						case PVMTableChannel.TargetAFR1:
						case PVMTableChannel.LearnedLongTermTrim1:
						case PVMTableChannel.LearnedShortTermTrim1:
							break;
					}

					TableInfo cylAndGear;
					// Headers that share a data address merge into one TableInfo. Position,
					// dimension, axis headers and class come from the first such header, while
					// cylinders and gears accumulate from all of them.
					if ( !cylindersGearsTables.TryGetValue(yLink, out cylAndGear))
                    {
						cylAndGear = new TableInfo();
						cylAndGear.MapPosition = mapPosition;
						cylAndGear.is3D = dim != 0;
						cylAndGear.XHeaderAddress = headerAddress;
						cylAndGear.YHeaderAddress = xLink;
						cylAndGear.TableClass = tableClass;
						cylindersGearsTables.Add(yLink, cylAndGear);
                    }

					switch (chan)
					{
						case PVMTableChannel.TargetAFR0:
						case PVMTableChannel.LearnedLongTermTrim0:
						case PVMTableChannel.LearnedShortTermTrim0:
							foreach (var c in tableChan1Cylinders)
							{
								cylAndGear.Cylinders.Add(c);
							}
							break;
						case PVMTableChannel.TargetAFR1:
						case PVMTableChannel.LearnedLongTermTrim1:
						case PVMTableChannel.LearnedShortTermTrim1:
							foreach (var c in tableChan2Cylinders)
							{
								cylAndGear.Cylinders.Add(c);
							}
							break;
						default:
							cylAndGear.Cylinders.Add(cyl);
							break;
					}
	
					// Each set gear bit adds its 1-based gear number: log2 of the bit value plus
					// 1, so 0x08 gives gear 4.
					foreach(var val in Enum.GetValues(typeof(PVMTableGear)))
					{
						var g = (int)val;
						if (g != 0)
						{
							if (gear.HasFlag((PVMTableGear)val))
							{
								cylAndGear.Gears.Add((int)(Math.Log((int)val, 2) + 1));
							}
						}
					}
				}

				// Each distinct table data address becomes one visible definition. It is cloned
				// from the template named "tbl_" plus the table class name, and classes without a
				// template are skipped.
				foreach( var header in cylindersGearsTables.Keys)
                {
					TableDefinition tableDef = null;
					if (def.TableDefinitions.TryGetValue("tbl_"+ cylindersGearsTables[header].TableClass, out tableDef))
					{
						tableDef = tableDef.Clone() as TableDefinition;
						tableDef.UserVisible = true;
						// The ID combines module type number, map position, class and hex data
						// address, which keeps it unique per module and table.
						tableDef.IDName = string.Format("tbl_{0}_{1}_{2}_{3:X}",(int)ty,cylindersGearsTables[header].MapPosition,cylindersGearsTables[header].TableClass, header);
						tableDef.X_Axis.IDName = tableDef.IDName+".x";
						tableDef.Y_Axis.IDName = tableDef.IDName + ".y";
						string moduleGroup = "";
						if (ty == SourceTypeID.PC5)
						{
							moduleGroup = "Fuel (Primary)";
						}
						else if (ty == SourceTypeID.SFM)
						{
							moduleGroup = "Fuel (Secondary)";
						}
						else if (ty == SourceTypeID.IM5)
						{
							moduleGroup = "Ignition";
						}
						tableDef.Group = string.Format("Map Position {0}.{1}",cylindersGearsTables[header].MapPosition, moduleGroup);
						string gearString ="";
						string cylindersString ="";
						// A table counts as cylinder- or gear-specific only when its set size
						// differs from the module's configured cylinder or gear count. For
						// example, cylinders {1} on a 2-cylinder engine with all 6 gears of 6
						// gives "Cylinder 1" and the description text "Cylinder 1 and all gears.".
						if (cylindersGearsTables[header].Cylinders.Count != def.Query($"@ after tbl_{qualifier}_num_cylinders[0,0]", file.Image))
						{
							tableDef.Group += ".Cylinder Specific";
							cylindersString = "Cylinder " + string.Join(",", cylindersGearsTables[header].Cylinders.ToArray());
						}
						if (cylindersGearsTables[header].Gears.Count != def.Query($"@ after tbl_{qualifier}_num_gears[0,0]", file.Image))
						{
							tableDef.Group += ".Gear Specific";
							gearString = "Gear " + string.Join(",", cylindersGearsTables[header].Gears.ToArray());
						}
						// The template name and description are format strings whose {0} receives
						// the gear/cylinder text.
						tableDef.Name = string.Format(tableDef.Name, gearString + " "+ cylindersString);
						string orCal = "";
						if (string.IsNullOrEmpty(gearString) && string.IsNullOrEmpty(cylindersString))
                        {
							orCal = "all cylinders and all gears.";
						}
						else if (string.IsNullOrEmpty(gearString) && !string.IsNullOrEmpty(cylindersString))
						{
							orCal = cylindersString +" and all gears.";
						}
						else if (!string.IsNullOrEmpty(gearString) && string.IsNullOrEmpty(cylindersString))
						{
							orCal = "all cylinders and "+ gearString+".";
						}
						else
                        {
							orCal = cylindersString + " and " + gearString;
   						}
						if (tableDef.Description !=null)
                        {
							tableDef.Description = string.Format(tableDef.Description, orCal);
						}
						tableDef.StaticBaseAddress = header;
						// Axis breakpoints start 4 bytes after an axis header. The header's byte 0
						// is the breakpoint count and byte 1 is the channel.
						tableDef.X_Axis.StaticAddress = cylindersGearsTables[header].XHeaderAddress+4;
						tableDef.X_Axis.Length = (int)file.Image[cylindersGearsTables[header].XHeaderAddress];
						DeviceChannelID xType = (DeviceChannelID)file.Image[cylindersGearsTables[header].XHeaderAddress + 1];
						SourceTypeID st = SourceTypeID.Undefined; ;
						PC5NetChannelID netXType = ChannelMapper.getPC5NetVehicleChannel(xType);
						DORLATIX.Maps.AxisChannel axisChannel = DORLATIX.Maps.AxisChannel.ThrottlePosition;
						// Only TPS and pressure X axes get a monitor and axis channel. Any other
						// channel keeps the ThrottlePosition default and no monitor. Monitors are
						// looked up by name first, so all modules share the single one created
						// first.
						if (xType == DeviceChannelID.TPS)
						{
							string monitorName = "mon_pc5_tps";
							axisChannel = DORLATIX.Maps.AxisChannel.ThrottlePosition;
							ChannelMonitor monitor;
							if (!def.Monitors.TryGetValue(monitorName, out monitor))
							{
								monitor = new ChannelMonitor("PC5");
								monitor.Channel = new ChannelID(st, 0, (uint)netXType, ChannelTypeID.Undefined, 255);
								monitor.Datatype = tableDef.X_Axis.Datatype;
								monitor.IDName = monitorName;
								monitor.MonitorType = MonitorType.ECU;
								monitor.Name = "Throttle Position";
								monitor.Visibility = ChannelVisibility.Private;

								def.Monitors.Add(monitorName, monitor);
							}
							tableDef.X_Axis.Monitor = monitor;
						}
						else if (xType == DeviceChannelID.Pressure)
						{
							tableDef.X_Axis.Datatype = def.Datatypes["dt_pc5_axis_pressure"];
							string monitorName = "mon_pc5_pressure";
							axisChannel = DORLATIX.Maps.AxisChannel.KPA;
							ChannelMonitor monitor;
							if (!def.Monitors.TryGetValue(monitorName, out monitor))
							{
								monitor = new ChannelMonitor("PC5");
								monitor.Channel = new ChannelID(st, 0, (uint)netXType, ChannelTypeID.Undefined, 255);
								monitor.Datatype = tableDef.X_Axis.Datatype;
								monitor.IDName = monitorName;
								monitor.MonitorType = MonitorType.ECU;
								monitor.Name = "Pressure";
								monitor.Visibility = ChannelVisibility.Private;

								def.Monitors.Add(monitorName, monitor);
							}
							tableDef.X_Axis.Monitor = monitor;
						}

						// 3D tables read their Y axis from the second header address and share the
						// engine speed monitor. 2D tables get a one-entry virtual Y axis instead.
						if (cylindersGearsTables[header].is3D)
                        {
							PC5NetChannelID yType = ChannelMapper.getPC5NetVehicleChannel((DeviceChannelID)file.Image[cylindersGearsTables[header].YHeaderAddress + 1]);
							tableDef.Y_Axis.StaticAddress = cylindersGearsTables[header].YHeaderAddress + 4;
							tableDef.Y_Axis.Length = (int)file.Image[cylindersGearsTables[header].YHeaderAddress];
							string monitorName = "mon_pc5_rpm";
							ChannelMonitor monitor;
							if (!def.Monitors.TryGetValue(monitorName, out monitor))
							{
								monitor = new ChannelMonitor("PC5");
								monitor.Channel = new ChannelID(st, 0, (uint)yType, ChannelTypeID.Undefined, 255);
								monitor.Datatype = tableDef.Y_Axis.Datatype;
								monitor.IDName = monitorName;
								monitor.MonitorType = MonitorType.ECU;
								monitor.Name = "Engine Speed";
								monitor.Visibility = ChannelVisibility.Private;

								def.Monitors.Add(monitorName, monitor);
							}
							tableDef.Y_Axis.Monitor = monitor;
						}
						else
						{
							tableDef.Y_Axis.Length = 1;
							tableDef.Y_Axis.VirtualAxis = true;
						}
						// The X-axis channel is stored on the tag so ImportMaps can match map
						// tables by it.
						cylindersGearsTables[header].XAxisType = axisChannel;
						tableDef.Tag = cylindersGearsTables[header];
						def.TableDefinitions.Add(tableDef.IDName, tableDef);
					}
				}
				TableDefinition tps_volts = null;
				// The TPS volts table's X axis is bound to the analog input that the module's
				// config table selects, converted by AnalogProcessorChannelToDeviceChannelID.
				if ( def.TableDefinitions.TryGetValue($"tbl_{qualifier}_cfg_tps_volts_to_percent", out tps_volts ))
                {
					tps_volts.X_Axis.Monitor = new DORLATIX.Reflash.definition.ChannelMonitor("PC5");
					int monitorSource = (int)def.TableDefinitions[$"tbl_{qualifier}_cfg_tps_analogChannel"].GetValue(0, 0, def, file.ConfigTables, file.Image);
					tps_volts.X_Axis.Monitor.Channel = new ChannelID(SourceTypeID.PC5, 0, (uint)AnalogProcessorChannelToDeviceChannelID(monitorSource), ChannelTypeID.Undefined, 255);
					tps_volts.X_Axis.Monitor.Datatype = tps_volts.X_Axis.Datatype;
					tps_volts.X_Axis.Monitor.IDName = $"mon_{qualifier}_tps_volts";
					tps_volts.X_Axis.Monitor.MonitorType = DORLATIX.Reflash.definition.MonitorType.ECU;
					tps_volts.X_Axis.Monitor.Name = $"{qualifier} TPS Volts";
					tps_volts.X_Axis.Monitor.Visibility = DORLATIX.Channels.ChannelVisibility.Private;
					def.Monitors.Add(tps_volts.X_Axis.Monitor.IDName, tps_volts.X_Axis.Monitor);
				}
			}


			// Names are collected in full before anything is removed, so the definition collection
			// is not changed while it is being enumerated. A table whose address computes to 0, or
			// whose related table reads 0, is removed together with its children.
			var hideTables  = new HashSet<String>();
			foreach (var td in def.TableDefinitions.Values)
            {
				if ( td.Flags.Contains("removenulladdress") )
                {
					if (td.CalcAddress(def, file.Image, true) == 0)
					{
						hideTables.Add(td.IDName);
						foreach (var child in td.Children)
						{
							hideTables.Add(child);
						}
					}
				}
                if (td.Flags.Contains("removenullrel"))
                {
					if( def.TableDefinitions[td.Rel].GetValue(0, 0, def, file.ConfigTables, file.Image) == 0)
					{
						hideTables.Add(td.IDName);
						foreach (var child in td.Children)
						{
							hideTables.Add(child);
						}
					}
				}
			}
            foreach (var guidName in hideTables)
            {
				def.TableDefinitions.Remove(guidName);
			}

			if (def.TableDefinitions.ContainsKey("tbl_pc5_cfg_speedgear_size"))
			{
				def.ConfigurationAdapters.Add(new PC5GearCalibrationAdapter());
			}

			return def;
		}

		/// <summary>
		/// Maps analog input numbers 0–4 to AnalogVolts0–4; 5 and every other value give
		/// AnalogVolts0.
		/// </summary>
		static private DeviceChannelID AnalogProcessorChannelToDeviceChannelID(int id)
		{
			DeviceChannelID chan = DeviceChannelID.AnalogVolts0;
			switch(id)
            {
				case 0:
					chan = DeviceChannelID.AnalogVolts0;
					break;
				case 1:
					chan = DeviceChannelID.AnalogVolts1;
					break;
				case 2:
					chan = DeviceChannelID.AnalogVolts2;
					break;
				case 3:
					chan = DeviceChannelID.AnalogVolts3;
					break;
				case 4:
					chan = DeviceChannelID.AnalogVolts4;
					break;
				case 5:
					break;
			}
			return chan;
		}

		/// <summary>
		/// Builds the tune compatibility string from the map type of the first present module (PC5,
		/// then IM5, then SFM), the firmware version and a hash over every table's address and byte
		/// length. The string is written to both the definition and the file.
		/// </summary>
		static public string SetupTuneCompat(ECUDefinition def, BaseFile file, Version firmwareVersion)
		{
			// uint.MaxValue stands for no map type read, either because no module is present or
			// because its map type table is missing.
			uint mapType= uint.MaxValue;
			TableDefinition mapTypeDef = null;
			if (IsModulePresent(SourceTypeID.PC5,file.Image))
			{
				if (def.TableDefinitions.TryGetValue("tbl_pc5_manu_map_type", out mapTypeDef))
				{
					mapType = (uint)mapTypeDef.GetValueRaw(0, 0, def, file.ConfigTables, file.Image);
				}
			}
			else if (IsModulePresent(SourceTypeID.IM5, file.Image))
			{
				if (def.TableDefinitions.TryGetValue("tbl_im5_manu_map_type", out mapTypeDef))
				{
					mapType = (uint)mapTypeDef.GetValueRaw(0, 0, def, file.ConfigTables, file.Image);
				}
			}
			else if (IsModulePresent(SourceTypeID.SFM, file.Image))
			{
				if (def.TableDefinitions.TryGetValue("tbl_sfm_manu_map_type", out mapTypeDef))
				{
					mapType = (uint)mapTypeDef.GetValueRaw(0, 0, def, file.ConfigTables, file.Image);
				}
			}

			int compatibiltyChecksum = 23;
			foreach (var table in def.TableDefinitions.Values)
			{
				compatibiltyChecksum = compatibiltyChecksum*17 + table.CalcAddress(def, file.Image);
				// This multiplies by (17 + ByteLength), and int overflow wraps, so the result
				// depends on table order. For example, one table at 0x100 with length 2 gives
				// (23·17 + 256)·19 = 12293, printed as 00003005.
				compatibiltyChecksum *= 17 + table.ByteLength;
			}

			def.TuneCompatibility = string.Format("PC5-{0}-{1}-{2:X8}", mapType, firmwareVersion.ToString(),compatibiltyChecksum);
			file.TuneCompatibility = def.TuneCompatibility;
			return def.TuneCompatibility;
		}

		/// <summary>
		/// Reads a map from the document by wrapping it in a temporary PC5 device whose driver is a
		/// DefinitionDriver over the document. The device is disposed once the map is read.
		/// </summary>
		static public PVMMap ExportPvmMap(DORLATIX.Reflash.data.FlashDocument doc)
		{
			PVMMap map = new PVMMap();
			using (var d = new BaseDevice(0, false))
			{
				d.InstanceTypeId = (ushort)SourceTypeID.PC5;
				var drv = new DefinitionDriver(d, doc, BoardID.PC5, SourceTypeID.PC5);
				d.InstallDriver(drv);
				if (d != null)
				{
					var pvmdev = d.ReadDeviceMap();
					map.SetDevice(pvmdev);
				}
				return map;
			}
		}

		/// <summary>
		/// For each map, takes the document's tagged tables at that map's position, converts them
		/// to Table2D sources with cylinder and gear masks, and zeroes their cells. Each
		/// destination table is then added into the best-matching source definition.
		/// </summary>
		static public void ImportMaps(DORLATIX.Reflash.data.FlashDocument doc, DORLATIX.Maps.MapCollection maps)
		{
			foreach (var map in maps)
			{
				int mapPosition = maps.positionOf(map);
				// Sorted so that tables covering more cylinders, then more gears, come first; the
				// weight is cylinders·10 + gears.
				var guidFlashDocTabesForMap = doc.Definition.VisibleTableDefinitions.Where(td => td.Tag is TableInfo
					&& (td.Tag as TableInfo).MapPosition == mapPosition)
					.OrderByDescending(td => (td.Tag as TableInfo).Cylinders.Count*10 + (td.Tag as TableInfo).Gears.Count).ToList();

				List<Table2D> srcTables = new List<Table2D>(guidFlashDocTabesForMap.Count());
				foreach(var guidTable in guidFlashDocTabesForMap)
                {
					doc.Prepare(guidTable.IDName);
					var srcTable = guidTable.AsDJTable(doc.Definition, doc.ConfigTableCollection, doc.Image) as DORLATIX.Maps.Table2D;
					var tableInfo = guidTable.Tag as TableInfo;
					// Cylinder n sets bit n-1, but gear g sets bit g, so gear 1 is 0x02.
					Cylinder cyls = 0;
					foreach (var cyl in tableInfo.Cylinders)
					{
						cyls |= (Cylinder)(1 << (cyl-1));
					}
					DORLATIX.Maps.Gear gear = 0;
					foreach (var g in tableInfo.Gears)
					{
						gear |= (DORLATIX.Maps.Gear)(1 << g);
					}
					var type = PVMImporter.ImportTableChannel(tableInfo.TableClass);
					var axisChannel = tableInfo.XAxisType;

					srcTable.Cylinders = cyls;
					srcTable.Gears = gear;
					srcTable.Type = type;
					srcTable.XAxis.Channel = axisChannel;
					srcTable.MapPosition = (DORLATIX.Maps.MapPosition)tableInfo.MapPosition;
					srcTables.Add(srcTable);
					// clear the table
					for (int x = 0; x < guidTable.X_Axis.Length; x++)
					{
						for (int y = 0; y < guidTable.Y_Axis.Length; y++)
						{
							guidTable.SetValue(x, y, 0, doc.Definition, doc.ConfigTableCollection, doc.Image);
						}
					}

				}



				// A source qualifies when it has the same type and X channel and its cylinder and
				// gear masks contain the destination's. Ties go to the fewest differing cylinders,
				// then the fewest differing gears. Because the sources were zeroed above, the
				// first destination applied to a definition sets its values and later matches add
				// on top.
				foreach (var destinationMapTable in map.Tables.OfType<Table2D>())
				{
					var srcTable = srcTables.Where(td => td.Type == destinationMapTable.Type && td.XAxis.Channel == destinationMapTable.XAxis.Channel)
						.Where(td => td.Cylinders.HasFlag(destinationMapTable.Cylinders) && td.Gears.HasFlag(destinationMapTable.Gears) )
						.OrderBy(td=> DiffCylinders(td.Cylinders,destinationMapTable.Cylinders))
						.ThenBy(td => DiffGears(td.Gears,destinationMapTable.Gears)).FirstOrDefault();		
					if ( srcTable !=null)
                    {
						ApplyTable(destinationMapTable, srcTable.Source as TableDefinition, doc);
						doc.SaveState((srcTable.Source as TableDefinition).IDName);
					}

				}
			}
		}

		/// <summary>
		/// Counts Cylinder members set on one side only; a zero-valued member counts as set on
		/// both.
		/// </summary>
		static int DiffCylinders(Cylinder left, Cylinder right)
		{
			int count = 0;
			foreach(Cylinder c in Enum.GetValues(typeof(Cylinder)))
			{
				if ( left.HasFlag(c) != right.HasFlag(c))
				{
					count++;
				}
			}
			return count;
		}
		static int DiffGears(DORLATIX.Maps.Gear left, DORLATIX.Maps.Gear right)
		{
			int count = 0;
			foreach (DORLATIX.Maps.Gear c in Enum.GetValues(typeof(DORLATIX.Maps.Gear)))
			{
				if (left.HasFlag(c) != right.HasFlag(c))
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Writes a map table into a definition by adding to its current cells. Both tables' axes
		/// are treated as evenly spaced positions (i+1)/length from 0 to 1. For example, a 4-point
		/// source puts breakpoints at 0.25, 0.5, 0.75 and 1.0, and an 8-point target samples them
		/// at 0.125, 0.25 and so on.
		/// </summary>
		static void ApplyTable( Table2D powerCoreTable,TableDefinition def, DORLATIX.Reflash.data.FlashDocument doc)
        {	
			Table1D xAxis = new Table1D(powerCoreTable.XAxis.Length);
			for (int x = 0; x < powerCoreTable.XAxis.Length; x++)
			{
				// These helper tables map a normalized position to the source breakpoint value, so
				// the target axis is resampled from the source axis.
				float axisVal = (float)(x + 1) / (float)(powerCoreTable.XAxis.Length);
				xAxis.Axis.Values[x] = axisVal;
				xAxis[x] = powerCoreTable.XAxis[x];
			}
			Table1D yAxis = new Table1D(powerCoreTable.YAxis.Length);
			for (int y = 0; y < powerCoreTable.YAxis.Length; y++)
			{
				float axisVal = (float)(y + 1) / (float)powerCoreTable.YAxis.Length;
				yAxis.Axis.Values[y] = axisVal;
				yAxis[y] = powerCoreTable.YAxis[y];
			}

			for (int x = 0; x < def.X_Axis.Length; x++)
			{
				float axisVal = (float)(x + 1) / (float)(def.X_Axis.Length);
				float axisV = xAxis.GetTableValueAtAxisValue(axisVal);
				def.X_Axis.SetValue(x, axisV, doc.Definition, doc.Image);
				for (int y = 0; y < def.Y_Axis.Length; y++)
				{
					// The Y axis is written only during the first X column, since later columns
					// reuse it.
					if (x == 0)
					{
						axisVal = (float)(y + 1) / (float)(def.Y_Axis.Length);
						axisV = yAxis.GetTableValueAtAxisValue(axisVal);
						def.Y_Axis.SetValue(y, axisV, doc.Definition, doc.Image);
					}
					// Axis values are read back after writing, so the lookup uses the values as
					// the definition actually stores them.
					double xAxisV = def.X_Axis.GetValue(x, doc.Definition, doc.Image);
					double yAxisV = def.Y_Axis.GetValue(y, doc.Definition, doc.Image);
					double value = powerCoreTable.GetTableValueAtAxisValue( xAxisV, yAxisV);
					double current = def.GetValue(x, y, doc.Definition, doc.ConfigTableCollection, doc.Image);
					// Adds rather than overwrites, so several map tables applied to one definition
					// sum.
					def.SetValue(x, y,value + current, doc.Definition, doc.ConfigTableCollection, doc.Image);
				}

			}
		}

		/// <summary>
		/// A module counts as present when the byte at its mapped boot-info address is not 0xFF.
		/// CreateStk sets that byte to 0xFF for slots with no contributing device.
		/// </summary>
		static public bool IsModulePresent(SourceTypeID type, IList<byte> file)
        {
			bool absent = true;
			for (int i = 0; i < SYS_BOOT_INFO_SIZE; i++)
			{
				if (file[(int)ToFileOffset(type, SYS_BOOT_INFO_MODULE_ADDRESS)] != 0xFF)
				{
					absent = false;
					break;
				}
			}

			return !absent;
		}

		/// <summary>
		/// Writes only the FRAM block back to each contributing device whose slot looks present;
		/// flash is not written. ExitEditMode is called only when EnterEditMode succeeded.
		/// </summary>
		public void WriteImage(ProtectedByteArray image)
        {
            foreach (var deviceId in this.Device.contributers)
            {
				BaseDevice dev = DeviceService.GetDevice(deviceId) as BaseDevice;
				if ( IsModulePresent((SourceTypeID) deviceId.Type, image))
                {
					var fram = image.GetBlock(Convert.ToInt32(ToFileOffset((SourceTypeID)deviceId.Type, 0x80000000)), Convert.ToInt32(FRAM_SIZE));
					if (dev.EnterEditMode())
                    {
						// int.MinValue has the bit pattern 0x80000000, the FRAM base address that
						// CreateStk reads from.
						dev.WriteMemory(fram, int.MinValue);
						dev.ExitEditMode();
					}
				}
            }
		}
	}
}
