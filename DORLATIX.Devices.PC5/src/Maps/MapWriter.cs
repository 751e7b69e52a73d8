namespace DORLATIX.Devices.PC5.Maps
{
    using DORLATIX.Design.Delegates;
    using DORLATIX.Devices;
    using DORLATIX.Devices.Configs;
    using DORLATIX.Devices.Memory;
    using DORLATIX.Devices.PC5.Configs;
    using DORLATIX.Files.Binary;
    using DORLATIX.Maps;
    using DORLATIX.Maps.PVM;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Builds the memory writes for a tuning map and sends them to one device, writing only changed
    /// blocks where an earlier image is cached.
    /// </summary>
    public static class MapWriter
    {
        /// <summary>
        /// Write a map to a device.  Will send a diff or the entire map if the existing map cannot be read from the device.
        /// </summary>
        public static void Write(MapCollection maps, DataFile dataFile, BaseDevice device)
        {
            // Step 1.  Map up the device type based on the PC5 type
            var deviceType = PVMDeviceType.DYNA_PC5;
            var boardId = device.ReadSystemBootInfo().BoardID;
            // Every board falls back to DYNA_PC5 unless listed here; a board added to BoardID but
            // left out of this switch is mapped as a PC5.
            switch (boardId)
            {
                case BoardID.Welvavia:
                case BoardID.SelviTro:
                case BoardID.Freedom:
                case BoardID.TAB:
                case BoardID.PCFC:
                case BoardID.DFC:
                case BoardID.DFI:
                case BoardID.TBR:
                    deviceType = PVMDeviceType.HONDAEU3000;
                    break;
                case BoardID.PC5:
                case BoardID.PC5Ex:
                case BoardID.DYNA2000:
                case BoardID.DYNA3000:
                case BoardID.DFS:
                case BoardID.TelnoRio:
                case BoardID.LorreriaFusion:
                case BoardID.MELDEVOMarine:
                case BoardID.ArcticCat:
                case BoardID.CDI:
                case BoardID.CDIArcticCat:
                case BoardID.O2Modifier:
                case BoardID.ETEC:
                    deviceType = PVMDeviceType.DYNA_PC5;
                    break;
                case BoardID.SFM:
                case BoardID.MELDEVOMarineSFM:
                    deviceType = PVMDeviceType.SFM;
                    break;
                case BoardID.IGN:
                case BoardID.MELDEVOMarineIGN:
                    deviceType = PVMDeviceType.IGNITION;
                    break;
                default:
                    var boardValue = (int)boardId;
                    // Raw board values 72 and 73 have no named BoardID member here, so they are
                    // matched by number and treated like the other HONDAEU3000 boards.
                    if (boardValue == 72 || boardValue == 73)
                        deviceType = PVMDeviceType.HONDAEU3000;
                    break;
            }

            // Step 2:  Get the default address table.  Fail fast if we can't
            var addressTable = dataFile.GetConfigurationByType(typeof(DefaultAddressTable)) as DefaultAddressTable;
            // The table list address from this table places the primary binary, so nothing can be
            // built without it.
            if (addressTable == null)
                throw new Exception("Unable to send a map due to missing 'Default Address Table'");

            // Step 3:  Clone the time map, and add whatever device we want to write to
            if (!(maps is ExportableMapCollection))
                throw new Exception("Unable to send a map due to no export data");
            // The collection is cloned so that attaching export data for this device type leaves
            // the caller's maps untouched.
            var clone = (maps as ExportableMapCollection).Clone();
            clone.exportData = MapHelper.PopulateExportData(dataFile, deviceType);

            // Step 4:  Export the map data
            var mapFile = PVMExporter.Export(clone);

            // Step 5:  Find the device we are about to map against
            var deviceMap = mapFile.Devices.FirstOrDefault(d => d.Type == deviceType);
            // A device entry with no tables is rejected before any device memory is touched.
            if (deviceMap != null && deviceMap.Tables.Count == 0)
                throw new Exception("Unable to send map to " + deviceType.ToString() + " module, it contains no tables.");

            // Step 6:  If we don't have a device map... well shit
            if (deviceMap == null)
            {
                // No exported device matched the mapped type, so there is nothing to write.
                throw new Exception("Unable to send map, there is no applicable map for this device");
            }

            // Step 7:  Read the current firmware's map, so we can do a diff
            var existingMemoryWrites = device.GetCachedMapMemoryWrites(addressTable.TableListAddress);

            // Step 8:  Create the map memory block that we are going to write to the device
            var mapMemoryWrites = getMemoryWrites(deviceMap, addressTable.TableListAddress);
            // Do a sanity check on the addresses here
            // Check for overruns - no writes can reach 0x80006800
            const uint limitCheck = 0x80006800;
            // Check primary binary
            if ((mapMemoryWrites[0].EndAddress >= limitCheck) || (mapMemoryWrites[1].EndAddress >= limitCheck)
                || (mapMemoryWrites[0].Address <= mapMemoryWrites[1].EndAddress))
            {
                // The primary block must end below 0x80006800, the secondary must also end below
                // it, and the primary must start after the secondary ends. For example, a
                // secondary from 0x80000000 that ends at 0x80001000 needs the table list address
                // above 0x80001000.
                throw new Exception("Unable to send map, map is too large for this device.");
            }
        

            // Step 9:  Do a semi-diff - instead of a byte-level diff, create a block diff where we bunch 
            // together only changed blocks with a small margin of error
            var list = new List<MemoryWrite>();
            // Block 0 is always sent whole, whether or not an earlier image is cached, so the two
            // branches below do the same thing.
            if (mapMemoryWrites.Length >= 1)
            {
                if (existingMemoryWrites.Length >= 1)
                {
                    // We are going to always write the binary over, it is too hard to diff, and it is small
                    list.Add(mapMemoryWrites[0]);
                }
                else
                    list.Add(mapMemoryWrites[0]);
            }
            if (mapMemoryWrites.Length >= 2)
            {
                // Differences are grouped with a margin of 10, so nearby changes merge into one
                // write instead of many small ones.
                if (existingMemoryWrites.Length >= 2)
                    list.AddRange(MemoryWrite.GetDifference(existingMemoryWrites[1], mapMemoryWrites[1], 10));
                else
                    list.Add(mapMemoryWrites[1]);
            }
            if (mapMemoryWrites.Length >= 3)
            {
                if (existingMemoryWrites.Length >= 3)
                    list.AddRange(MemoryWrite.GetDifference(existingMemoryWrites[2], mapMemoryWrites[2], 10));
                else
                    list.Add(mapMemoryWrites[2]);
            }
            // The list holds only what must be sent; if nothing changed in blocks 1 and 2 it still
            // holds block 0.
            mapMemoryWrites = list.ToArray();

            // Step 10:  If there is anything to write, call off to the device impl
            if (mapMemoryWrites.Length > 0)
            {
                // Writes are only sent inside edit mode; if edit mode cannot be entered, nothing
                // is written and the cache stays as it was.
                if (device.EnterEditMode())
                {
                    try
                    {
                        // The flag is cleared in the finally block, so it never stays set after a
                        // failed write.
                        device.IsWritingSolution = true;
                        device.WriteMemory(mapMemoryWrites, null);
                    }
                    finally
                    {
                        device.IsWritingSolution = false;
                        // An exit failure thrown from the finally block replaces any exception the
                        // write itself raised.
                        if (!device.ExitEditMode())
                        {
                            // This is REALLY BAD
                            throw new Exception("Unable to exit map edit mode");
                        }
                    }

                    // Step 11:  Update the cached map on the device
                    device.UpdateCachedMap(deviceMap);
                }
                else
                {
                    throw new Exception("Unable to enter map edit mode");
                }
            }
        }
        /// <summary>
        /// Returns exactly three writes: primary at startingAddress, secondary at 0x80000000 and
        /// tertiary at 0x80007800. Write reads them by those indexes.
        /// </summary>
        public static MemoryWrite[] getMemoryWrites(PVMDevice deviceMap, uint startingAddress)
        {
            var results = new MemoryWrite[3];

            // Generates the binary memory writes
            byte[] primaryBinary;
            byte[] secondaryBinary;
            byte[] tertiaryBinary;
            // 0x80000000 here must match the address given to results[1] below, or the binaries
            // would be built for one place and written to another.
            PVMWriter.PopulateMapBinaries(deviceMap, startingAddress, 0x80000000, out primaryBinary, out secondaryBinary, out tertiaryBinary);
            results[0] = new MemoryWrite();
            results[0].Data = primaryBinary;
            results[0].Address = startingAddress;
            results[1] = new MemoryWrite();
            results[1].Data = secondaryBinary;
            results[1].Address = 0x80000000;
            results[2] = new MemoryWrite();
            results[2].Data = tertiaryBinary;
            results[2].Address = 0x80007800;
            return results;
        }
    }
}
