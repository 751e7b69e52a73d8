/*
 * Reads a device's configuration memory into a DataFile by following a chain of address tables.
 * Read calls ReadAndDeserialize; if it throws, Read logs the error and returns null.
 * ReadAndDeserialize first reads the manufacturing block, the default address table and the boot
 * info. The default table locates the read-only and read-write flash address tables, which locate
 * eight flash configuration blocks. The default table also locates a FRAM address table, which,
 * together with the feature table it locates, points to up to twenty-four FRAM configuration
 * blocks. Each group of blocks takes two batched reads: one 4-byte size word per block, then each
 * whole block at its clamped size.
 */
namespace DORLATIX.Devices.PC5.Configs.DataFiles
{
    using DORLATIX.Devices;
    using DORLATIX.Devices.Configs;
    using DORLATIX.Devices.PC5.Drivers;
    using DORLATIX.Diagnostics;
    using DORLATIX.Utils;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Holds no fields, so all state for one read lives in the local variables of
    /// ReadAndDeserialize and nothing carries over between calls.
    /// </summary>
    public static class DataFileReader
    {
        /// <summary>
        /// Returns the assembled DataFile, or null if any step of ReadAndDeserialize throws.
        /// Callers must check for null. A failure late in the sequence discards every block already
        /// read, because no partly filled DataFile is returned.
        /// </summary>
        public static DataFile Read(BaseDevice device)
        {
            // Starts as null, so the result stays null unless ReadAndDeserialize returns normally.
            DataFile file = null;
            try
            {
                // Any exception from a device read, a parse or a list index inside
                // ReadAndDeserialize ends up in the catch below.
                file = ReadAndDeserialize(device);
            }
            catch (Exception exception)
            {
                // The message names the device by DisplayName, while the DataFile itself is tagged
                // with device.Name.
                Logger.Log("There was an error reading the {0} datafile.".format(new object[] { device.DisplayName }), "");
                // Logs the exception's message as the error text, with the exception object passed
                // through Logger.GetString as the second argument.
                Logger.Error(exception.Message, Logger.GetString(new object[] { exception }));
                file = null;
            }
            return file;
        }

        /// <summary>
        /// Reads blocks in a fixed order because each later address comes from an earlier table.
        /// One chain runs from the default table to the RO and RW flash tables and then to the
        /// flash blocks. The other runs from the default table to the FRAM table, then to the
        /// feature table, then to the FRAM blocks. Each block is added to the DataFile as soon as
        /// it is parsed. This method throws on any failure; Read is the wrapper that catches.
        /// </summary>
        public static DataFile ReadAndDeserialize(BaseDevice device)
        {
            DataFile dataFile = new DataFile();
            // The DataFile is tagged with device.Name before any memory is read.
            dataFile.DeviceName = device.Name;
            Manufacturing configuration = new Manufacturing();
            // The manufacturing and default-address blocks each have their own device call and are
            // read whole, so they skip the size-word step used for the tables below.
            byte[] buffer = device.ReadManufacturing();
            configuration.DeserializeBinary(buffer);
            dataFile.AddConfiguration(configuration);
            // This table supplies the addresses of the RO flash table, the RW flash table and the
            // FRAM table. Every read after this point depends on it being parsed correctly.
            DefaultAddressTable table = new DefaultAddressTable();
            byte[] data = device.ReadDefaultAddress();
            table.DeserializeBinary(data);
            dataFile.AddConfiguration(table);
            // The object created here is replaced at once by the one ReadSystemBootInfo returns,
            // so the device's instance is the one added.
            SystemBootInfo bootInfo = new SystemBootInfo();
            bootInfo = device.ReadSystemBootInfo();
            dataFile.AddConfiguration(bootInfo);
            // Each flash address table begins with a 4-byte size word at its own address. The
            // tables are first read for that word alone and then read in full.
            ROFlashAddressTable memory = new ROFlashAddressTable();
            RWFlashAddressTable rwTable = new RWFlashAddressTable();
            // addresses and sizes are parallel lists. The code relies on ReadMemory returning one
            // byte array per entry, in the same order, so tableData[0] belongs to the RO table and
            // tableData[1] to the RW table.
            List<uint> addresses = new List<uint>();
            List<int> sizes = new List<int>();
            addresses.Add(table.ReadOnlyFlashAddressTableConfigurationAddress);
            sizes.Add(4);
            addresses.Add(table.ReadWriteFlashAddressTableConfigurationAddress);
            sizes.Add(4);
            // Both size words are fetched in a single call, before either address is checked for
            // validity.
            List<byte[]> tableData = device.ReadMemory(addresses, sizes, null);
            // The RO table's size word is used only if its address is a valid flash address.
            // Otherwise a warning is logged and memory.Size keeps the value the new object started
            // with.
            if (BaseDevice.IsAddressValid(table.ReadOnlyFlashAddressTableConfigurationAddress, MemoryType.Flash))
            {
                // BitConverter reads the first four bytes in the host's byte order. A table whose
                // size word holds 14 gets Size 14.
                memory.Size = BitConverter.ToUInt32(tableData[0], 0);
                // Keeps Size between 1 and 20. A word of 0, or anything above 20 such as 0x1000,
                // becomes 20, while 14 stays 14. This bounds the full read below and keeps the
                // later int cast in range.
                if ((memory.Size == 0) || (memory.Size > 20))
                {
                    memory.Size = 20;
                }
            }
            else
            {
                Logger.Warning("DataFileReader.ReadAndDeserialize: Invalid Default Address Table", "");
            }
            // Applies the same validity check and 1 to 20 clamp to the RW table's size word, taken
            // from tableData[1].
            if (BaseDevice.IsAddressValid(table.ReadWriteFlashAddressTableConfigurationAddress, MemoryType.Flash))
            {
                rwTable.Size = BitConverter.ToUInt32(tableData[1], 0);
                if ((rwTable.Size == 0) || (rwTable.Size > 20))
                {
                    rwTable.Size = 20;
                }
            }
            else
            {
                Logger.Warning("DataFileReader.ReadAndDeserialize: Invalid Default Address Table", "");
            }
            // Only the lengths are cleared. The addresses list is kept, so the second read uses
            // the same two addresses with the clamped sizes, and tableData is replaced by the new
            // result.
            sizes.Clear();
            tableData.Clear();
            sizes.Add((int)memory.Size);
            sizes.Add((int)rwTable.Size);
            // The full tables are read from the same start addresses, so each returned array
            // begins with the size word that was read on its own above.
            tableData = device.ReadMemory(addresses, sizes, null);
            // Both tables must be parsed here, because every flash configuration address used
            // below comes from these bytes.
            memory.DeserializeBinary(tableData[0]);
            dataFile.AddConfiguration(memory);
            rwTable.DeserializeBinary(tableData[1]);
            dataFile.AddConfiguration(rwTable);
            // The eight flash configuration blocks go through three passes in a fixed order. The
            // first pass checks each address and queues a 4-byte size read. The second reads the
            // sizes and queues the full reads. The third parses the blocks. Results are matched to
            // blocks only by position, so all three passes must list the blocks in the same order.
            List<uint> sizeAddresses = new List<uint>();
            List<int> sizeLengths = new List<int>();
            // Cursor into sizeData. It is advanced only for queued blocks, so it stays aligned
            // when some blocks are skipped.
            int index = 0;
            // A variable left null means that block's address was invalid. The block is then
            // skipped in every later pass and never added to the DataFile.
            Analog analog = null;
            SystemInfo info = null;
            Digital digital = null;
            EX ex = null;
            Configs.Device deviceConfig = null;
            Channel channel = null;
            VR vr = null;
            HVFlyback flyback = null;
            // The first four blocks are located by the RO flash table and the last four by the RW
            // flash table. All eight are checked as flash addresses.
            if (BaseDevice.IsAddressValid(memory.AnalogConfigurationAddress, MemoryType.Flash))
            {
                analog = new Analog();
                sizeAddresses.Add(memory.AnalogConfigurationAddress);
                sizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(memory.SystemInfoConfigurationAddress, MemoryType.Flash))
            {
                info = new SystemInfo();
                sizeAddresses.Add(memory.SystemInfoConfigurationAddress);
                sizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(memory.DigitalConfigurationAddress, MemoryType.Flash))
            {
                digital = new Digital();
                sizeAddresses.Add(memory.DigitalConfigurationAddress);
                sizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(memory.EXConfigurationAddress, MemoryType.Flash))
            {
                ex = new EX();
                sizeAddresses.Add(memory.EXConfigurationAddress);
                sizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(rwTable.DeviceConfigurationAddress, MemoryType.Flash))
            {
                deviceConfig = new Configs.Device();
                sizeAddresses.Add(rwTable.DeviceConfigurationAddress);
                sizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(rwTable.ChannelConfigurationAddress, MemoryType.Flash))
            {
                channel = new Channel();
                sizeAddresses.Add(rwTable.ChannelConfigurationAddress);
                sizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(rwTable.VRConfigurationAddress, MemoryType.Flash))
            {
                vr = new VR();
                sizeAddresses.Add(rwTable.VRConfigurationAddress);
                sizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(rwTable.HighVoltageFlybackConfigurationAddress, MemoryType.Flash))
            {
                flyback = new HVFlyback();
                sizeAddresses.Add(rwTable.HighVoltageFlybackConfigurationAddress);
                sizeLengths.Add(4);
            }
            // Reads every queued size word in one call. For example, if only Analog's address is
            // invalid, seven words come back: sizeData[0] is SystemInfo's, sizeData[1] is
            // Digital's, and so on.
            List<byte[]> sizeData = device.ReadMemory(sizeAddresses, sizeLengths, null);
            List<uint> configAddresses = new List<uint>();
            List<int> configSizes = new List<int>();
            // Cursor into configData for the parse pass. It is reset and reused for the FRAM
            // blocks later.
            int configIndex = 0;
            if (analog != null)
            {
                // Each block's size is clamped to the range 1 to its own maximum, with 0 or an
                // oversized word replaced by that maximum. Analog's maximum is 0x40 (64): a word
                // of 48 stays 48, while 0 or 200 becomes 64.
                analog.Size = BitConverter.ToUInt32(sizeData[index], 0);
                if ((analog.Size == 0) || (analog.Size > 0x40))
                {
                    analog.Size = 0x40;
                }
                // Incremented only inside the if, so a skipped block consumes no sizeData entry.
                index++;
                // The full block is queued at the same address as its size word, so the block's
                // bytes start with that word.
                configAddresses.Add(memory.AnalogConfigurationAddress);
                configSizes.Add((int)analog.Size);
            }
            if (info != null)
            {
                info.Size = BitConverter.ToUInt32(sizeData[index], 0);
                if ((info.Size == 0) || (info.Size > 0x17))
                {
                    // SystemInfo is capped at 0x17 (23) bytes.
                    info.Size = 0x17;
                }
                index++;
                configAddresses.Add(memory.SystemInfoConfigurationAddress);
                configSizes.Add((int)info.Size);
            }
            if (digital != null)
            {
                // Digital's cap is 0x25 (37). The caps for the rest of this pass are: EX 0x26
                // (38), Device 0x18 (24), Channel 120, VR 0x5d (93) and HVFlyback 8.
                digital.Size = BitConverter.ToUInt32(sizeData[index], 0);
                if ((digital.Size == 0) || (digital.Size > 0x25))
                {
                    digital.Size = 0x25;
                }
                index++;
                configAddresses.Add(memory.DigitalConfigurationAddress);
                configSizes.Add((int)digital.Size);
            }
            if (ex != null)
            {
                ex.Size = BitConverter.ToUInt32(sizeData[index], 0);
                if ((ex.Size == 0) || (ex.Size > 0x26))
                {
                    ex.Size = 0x26;
                }
                index++;
                configAddresses.Add(memory.EXConfigurationAddress);
                configSizes.Add((int)ex.Size);
            }
            if (deviceConfig != null)
            {
                // The RW-table blocks follow the RO-table blocks in sizeData because they were
                // queued after them.
                deviceConfig.Size = BitConverter.ToUInt32(sizeData[index], 0);
                if ((deviceConfig.Size == 0) || (deviceConfig.Size > 0x18))
                {
                    deviceConfig.Size = 0x18;
                }
                index++;
                configAddresses.Add(rwTable.DeviceConfigurationAddress);
                configSizes.Add((int)deviceConfig.Size);
            }
            if (channel != null)
            {
                channel.Size = BitConverter.ToUInt32(sizeData[index], 0);
                // A Channel size word of 0x200 (512) is cut to 120, so at most 120 bytes are
                // requested for it.
                if ((channel.Size == 0) || (channel.Size > 120))
                {
                    channel.Size = 120;
                }
                index++;
                configAddresses.Add(rwTable.ChannelConfigurationAddress);
                configSizes.Add((int)channel.Size);
            }
            if (vr != null)
            {
                vr.Size = BitConverter.ToUInt32(sizeData[index], 0);
                if ((vr.Size == 0) || (vr.Size > 0x5d))
                {
                    vr.Size = 0x5d;
                }
                index++;
                configAddresses.Add(rwTable.VRConfigurationAddress);
                configSizes.Add((int)vr.Size);
            }
            if (flyback != null)
            {
                flyback.Size = BitConverter.ToUInt32(sizeData[index], 0);
                if ((flyback.Size == 0) || (flyback.Size > 8))
                {
                    flyback.Size = 8;
                }
                index++;
                configAddresses.Add(rwTable.HighVoltageFlybackConfigurationAddress);
                configSizes.Add((int)flyback.Size);
            }
            // Reads all valid flash blocks in one call at their clamped sizes. configData[k] is
            // the k-th block queued above.
            List<byte[]> configData = device.ReadMemory(configAddresses, configSizes, null);
            if (analog != null)
            {
                // Blocks are parsed and added in the order they were queued, which keeps
                // configIndex in step. Moving a block in one pass but not the others would hand it
                // another block's bytes.
                analog.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(analog);
                configIndex++;
            }
            if (info != null)
            {
                info.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(info);
                configIndex++;
            }
            if (digital != null)
            {
                digital.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(digital);
                configIndex++;
            }
            if (ex != null)
            {
                ex.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(ex);
                configIndex++;
            }
            if (deviceConfig != null)
            {
                deviceConfig.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(deviceConfig);
                configIndex++;
            }
            if (channel != null)
            {
                channel.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(channel);
                configIndex++;
            }
            if (vr != null)
            {
                vr.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(vr);
                configIndex++;
            }
            if (flyback != null)
            {
                // The last flash block needs no configIndex increment, because configData from
                // this batch is not read again.
                flyback.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(flyback);
            }
            // Every FRAM address taken from a table is ORed with 0x80000000 before both the
            // validity check against MemoryType.Fram and the read, so the check and the read use
            // the same address.
            FramAddressTable framTable = new FramAddressTable();
            FeatureAddressTable featureTable = new FeatureAddressTable();
            // The FRAM table uses the single-address ReadMemory overload: one 4-byte size read, a
            // clamp to 0x44 (68), then a full read at that size.
            if (BaseDevice.IsAddressValid(table.FramAddressTableConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                framTable.Size = BitConverter.ToUInt32(device.ReadMemory(table.FramAddressTableConfigurationAddress | 0x80000000, 4), 0);
                if ((framTable.Size == 0) || (framTable.Size > 0x44))
                {
                    framTable.Size = 0x44;
                }
                framTable.DeserializeBinary(device.ReadMemory(table.FramAddressTableConfigurationAddress | 0x80000000, framTable.Size));
                dataFile.AddConfiguration(framTable);
            }
            else
            {
                // In this case framTable is neither parsed nor added to the DataFile.
                Logger.Warning("DataFileReader.ReadAndDeserialize: Invalid Default Address Table", "");
            }
            // The feature table is located through the FRAM table, not the default table, so it
            // can only be read after framTable is parsed. Its size is clamped to 0x2c (44). An
            // invalid address here logs no warning.
            if (BaseDevice.IsAddressValid(framTable.FeatureAddressTableConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                featureTable.Size = BitConverter.ToUInt32(device.ReadMemory(framTable.FeatureAddressTableConfigurationAddress | 0x80000000, 4), 0);
                if ((featureTable.Size == 0) || (featureTable.Size > 0x2c))
                {
                    featureTable.Size = 0x2c;
                }
                featureTable.DeserializeBinary(device.ReadMemory(framTable.FeatureAddressTableConfigurationAddress | 0x80000000, featureTable.Size));
                dataFile.AddConfiguration(featureTable);
            }
            // The FRAM configuration blocks use the same three-pass scheme as the flash blocks,
            // with twenty-four candidates. The feature table locates nine of them, AccelPump
            // through StartFuel, and the FRAM table locates fifteen, Wideband through
            // PulseWidthTuning.
            List<uint> framSizeAddresses = new List<uint>();
            List<int> framSizeLengths = new List<int>();
            // Starts empty and is replaced by the ReadMemory result below.
            List<byte[]> framSizeData = new List<byte[]>();
            // Cursor into framSizeData, advanced only for queued blocks.
            int framIndex = 0;
            AccelPump pump = null;
            AutoTune tune = null;
            LaunchControl control = null;
            MapSwitch mapSwitch = null;
            QuickShift shift = null;
            RevLimiter limiter = null;
            RevXtend xtend = null;
            SpeedLimiter speedLimiter = null;
            StartFuel fuel = null;
            Wideband wideband = null;
            Tps tps = null;
            SpeedGear gear = null;
            Pressure pressure = null;
            EngineTemperature temperature = null;
            GlobalTrim trim = null;
            J1850 j1850 = null;
            CanRx rx = null;
            CanTx tx = null;
            SystemVoltage voltage = null;
            Network network = null;
            TrimPot pot = null;
            MultiMap map = null;
            O2 o2 = null;
            PulseWidthTuning tuning = null;
            // As with the flash blocks, a non-null object marks a queued size read. The order set
            // here fixes the order for both later passes.
            if (BaseDevice.IsAddressValid(featureTable.AccelPumpConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                pump = new AccelPump();
                framSizeAddresses.Add(featureTable.AccelPumpConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(featureTable.AutoTuneConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                tune = new AutoTune();
                framSizeAddresses.Add(featureTable.AutoTuneConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(featureTable.LaunchControlConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                control = new LaunchControl();
                framSizeAddresses.Add(featureTable.LaunchControlConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(featureTable.MapSwitchConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                mapSwitch = new MapSwitch();
                framSizeAddresses.Add(featureTable.MapSwitchConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(featureTable.QuickShifterConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                shift = new QuickShift();
                framSizeAddresses.Add(featureTable.QuickShifterConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(featureTable.RevLimiterConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                limiter = new RevLimiter();
                framSizeAddresses.Add(featureTable.RevLimiterConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(featureTable.RevXtendConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                xtend = new RevXtend();
                framSizeAddresses.Add(featureTable.RevXtendConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(featureTable.SpeedLimiterConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                speedLimiter = new SpeedLimiter();
                framSizeAddresses.Add(featureTable.SpeedLimiterConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(featureTable.StartFuelConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                fuel = new StartFuel();
                framSizeAddresses.Add(featureTable.StartFuelConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            // From here on the addresses come from framTable instead of featureTable, but the
            // queue continues in the same sequence.
            if (BaseDevice.IsAddressValid(framTable.WidebandConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                wideband = new Wideband();
                framSizeAddresses.Add(framTable.WidebandConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.TPSConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                tps = new Tps();
                framSizeAddresses.Add(framTable.TPSConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.SpeedGearConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                gear = new SpeedGear();
                framSizeAddresses.Add(framTable.SpeedGearConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.PressureConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                pressure = new Pressure();
                framSizeAddresses.Add(framTable.PressureConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.EngineTemperatureConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                temperature = new EngineTemperature();
                framSizeAddresses.Add(framTable.EngineTemperatureConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.GlobalTrimConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                trim = new GlobalTrim();
                framSizeAddresses.Add(framTable.GlobalTrimConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.J1850ConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                j1850 = new J1850();
                framSizeAddresses.Add(framTable.J1850ConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.CANReceiveConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                rx = new CanRx();
                framSizeAddresses.Add(framTable.CANReceiveConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.CANTransmitConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                tx = new CanTx();
                framSizeAddresses.Add(framTable.CANTransmitConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.SystemVoltageConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                voltage = new SystemVoltage();
                framSizeAddresses.Add(framTable.SystemVoltageConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.NetworkConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                network = new Network();
                framSizeAddresses.Add(framTable.NetworkConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.TrimPotConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                pot = new TrimPot();
                framSizeAddresses.Add(framTable.TrimPotConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.MultiMapConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                map = new MultiMap();
                framSizeAddresses.Add(framTable.MultiMapConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.O2ConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                o2 = new O2();
                framSizeAddresses.Add(framTable.O2ConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            if (BaseDevice.IsAddressValid(framTable.PulseWidthTuningConfigurationAddress | 0x80000000, MemoryType.Fram))
            {
                tuning = new PulseWidthTuning();
                framSizeAddresses.Add(framTable.PulseWidthTuningConfigurationAddress | 0x80000000);
                framSizeLengths.Add(4);
            }
            // Reads all queued FRAM size words in one call.
            framSizeData = device.ReadMemory(framSizeAddresses, framSizeLengths, null);
            // Reuses the flash-stage lists and cursor. Without this reset the flash blocks would
            // be read again, and configIndex would start past them into the wrong data.
            configAddresses.Clear();
            configSizes.Clear();
            configIndex = 0;
            if (pump != null)
            {
                // AccelPump is capped at 10 bytes: a word of 0 or 12 becomes 10, while 6 stays 6.
                pump.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((pump.Size == 0) || (pump.Size > 10))
                {
                    pump.Size = 10;
                }
                framIndex++;
                configAddresses.Add(featureTable.AccelPumpConfigurationAddress | 0x80000000);
                configSizes.Add((int)pump.Size);
            }
            if (tune != null)
            {
                // Caps for the feature-table blocks: AutoTune 0x2e (46), LaunchControl 0x21 (33),
                // MapSwitch 9, QuickShift 0x23 (35), RevLimiter 0x12 (18), RevXtend 0x2d (45),
                // SpeedLimiter 0x31 (49) and StartFuel 0x29 (41).
                tune.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((tune.Size == 0) || (tune.Size > 0x2e))
                {
                    tune.Size = 0x2e;
                }
                framIndex++;
                configAddresses.Add(featureTable.AutoTuneConfigurationAddress | 0x80000000);
                configSizes.Add((int)tune.Size);
            }
            if (control != null)
            {
                control.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((control.Size == 0) || (control.Size > 0x21))
                {
                    control.Size = 0x21;
                }
                framIndex++;
                configAddresses.Add(featureTable.LaunchControlConfigurationAddress | 0x80000000);
                configSizes.Add((int)control.Size);
            }
            if (mapSwitch != null)
            {
                mapSwitch.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((mapSwitch.Size == 0) || (mapSwitch.Size > 9))
                {
                    mapSwitch.Size = 9;
                }
                framIndex++;
                configAddresses.Add(featureTable.MapSwitchConfigurationAddress | 0x80000000);
                configSizes.Add((int)mapSwitch.Size);
            }
            if (shift != null)
            {
                shift.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((shift.Size == 0) || (shift.Size > 0x23))
                {
                    shift.Size = 0x23;
                }
                framIndex++;
                configAddresses.Add(featureTable.QuickShifterConfigurationAddress | 0x80000000);
                configSizes.Add((int)shift.Size);
            }
            if (limiter != null)
            {
                limiter.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((limiter.Size == 0) || (limiter.Size > 0x12))
                {
                    limiter.Size = 0x12;
                }
                framIndex++;
                configAddresses.Add(featureTable.RevLimiterConfigurationAddress | 0x80000000);
                configSizes.Add((int)limiter.Size);
            }
            if (xtend != null)
            {
                xtend.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((xtend.Size == 0) || (xtend.Size > 0x2d))
                {
                    xtend.Size = 0x2d;
                }
                framIndex++;
                configAddresses.Add(featureTable.RevXtendConfigurationAddress | 0x80000000);
                configSizes.Add((int)xtend.Size);
            }
            if (speedLimiter != null)
            {
                speedLimiter.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((speedLimiter.Size == 0) || (speedLimiter.Size > 0x31))
                {
                    speedLimiter.Size = 0x31;
                }
                framIndex++;
                configAddresses.Add(featureTable.SpeedLimiterConfigurationAddress | 0x80000000);
                configSizes.Add((int)speedLimiter.Size);
            }
            if (fuel != null)
            {
                fuel.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((fuel.Size == 0) || (fuel.Size > 0x29))
                {
                    fuel.Size = 0x29;
                }
                framIndex++;
                configAddresses.Add(featureTable.StartFuelConfigurationAddress | 0x80000000);
                configSizes.Add((int)fuel.Size);
            }
            if (wideband != null)
            {
                // Caps for the FRAM-table blocks: Wideband 15, Tps 0x34 (52), SpeedGear 0x5f (95),
                // Pressure 100, EngineTemperature 50, GlobalTrim 0x19 (25) and J1850 14.
                wideband.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((wideband.Size == 0) || (wideband.Size > 15))
                {
                    wideband.Size = 15;
                }
                framIndex++;
                configAddresses.Add(framTable.WidebandConfigurationAddress | 0x80000000);
                configSizes.Add((int)wideband.Size);
            }
            if (tps != null)
            {
                tps.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((tps.Size == 0) || (tps.Size > 0x34))
                {
                    tps.Size = 0x34;
                }
                framIndex++;
                configAddresses.Add(framTable.TPSConfigurationAddress | 0x80000000);
                configSizes.Add((int)tps.Size);
            }
            if (gear != null)
            {
                gear.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((gear.Size == 0) || (gear.Size > 0x5f))
                {
                    gear.Size = 0x5f;
                }
                framIndex++;
                configAddresses.Add(framTable.SpeedGearConfigurationAddress | 0x80000000);
                configSizes.Add((int)gear.Size);
            }
            if (pressure != null)
            {
                pressure.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((pressure.Size == 0) || (pressure.Size > 100))
                {
                    pressure.Size = 100;
                }
                framIndex++;
                configAddresses.Add(framTable.PressureConfigurationAddress | 0x80000000);
                configSizes.Add((int)pressure.Size);
            }
            if (temperature != null)
            {
                temperature.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((temperature.Size == 0) || (temperature.Size > 50))
                {
                    temperature.Size = 50;
                }
                framIndex++;
                configAddresses.Add(framTable.EngineTemperatureConfigurationAddress | 0x80000000);
                configSizes.Add((int)temperature.Size);
            }
            if (trim != null)
            {
                trim.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((trim.Size == 0) || (trim.Size > 0x19))
                {
                    trim.Size = 0x19;
                }
                framIndex++;
                configAddresses.Add(framTable.GlobalTrimConfigurationAddress | 0x80000000);
                configSizes.Add((int)trim.Size);
            }
            if (j1850 != null)
            {
                j1850.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((j1850.Size == 0) || (j1850.Size > 14))
                {
                    j1850.Size = 14;
                }
                framIndex++;
                configAddresses.Add(framTable.J1850ConfigurationAddress | 0x80000000);
                configSizes.Add((int)j1850.Size);
            }
            if (rx != null)
            {
                // CanRx has the largest cap in this method, 0x2e9 (745). A reported 1000 becomes
                // 745, so at most 745 bytes are requested for it.
                rx.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((rx.Size == 0) || (rx.Size > 0x2e9))
                {
                    rx.Size = 0x2e9;
                }
                framIndex++;
                configAddresses.Add(framTable.CANReceiveConfigurationAddress | 0x80000000);
                configSizes.Add((int)rx.Size);
            }
            if (tx != null)
            {
                // Caps for the remaining blocks: CanTx 0x2a (42), SystemVoltage 9, Network 0x17
                // (23), TrimPot 0x29 (41), MultiMap 0x10 (16), O2 0x47 (71) and PulseWidthTuning
                // 70.
                tx.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((tx.Size == 0) || (tx.Size > 0x2a))
                {
                    tx.Size = 0x2a;
                }
                framIndex++;
                configAddresses.Add(framTable.CANTransmitConfigurationAddress | 0x80000000);
                configSizes.Add((int)tx.Size);
            }
            if (voltage != null)
            {
                voltage.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((voltage.Size == 0) || (voltage.Size > 9))
                {
                    voltage.Size = 9;
                }
                framIndex++;
                configAddresses.Add(framTable.SystemVoltageConfigurationAddress | 0x80000000);
                configSizes.Add((int)voltage.Size);
            }
            if (network != null)
            {
                network.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((network.Size == 0) || (network.Size > 0x17))
                {
                    network.Size = 0x17;
                }
                framIndex++;
                configAddresses.Add(framTable.NetworkConfigurationAddress | 0x80000000);
                configSizes.Add((int)network.Size);
            }
            if (pot != null)
            {
                pot.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((pot.Size == 0) || (pot.Size > 0x29))
                {
                    pot.Size = 0x29;
                }
                framIndex++;
                configAddresses.Add(framTable.TrimPotConfigurationAddress | 0x80000000);
                configSizes.Add((int)pot.Size);
            }
            if (map != null)
            {
                map.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((map.Size == 0) || (map.Size > 0x10))
                {
                    map.Size = 0x10;
                }
                framIndex++;
                configAddresses.Add(framTable.MultiMapConfigurationAddress | 0x80000000);
                configSizes.Add((int)map.Size);
            }
            if (o2 != null)
            {
                o2.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((o2.Size == 0) || (o2.Size > 0x47))
                {
                    o2.Size = 0x47;
                }
                framIndex++;
                configAddresses.Add(framTable.O2ConfigurationAddress | 0x80000000);
                configSizes.Add((int)o2.Size);
            }
            if (tuning != null)
            {
                tuning.Size = BitConverter.ToUInt32(framSizeData[framIndex], 0);
                if ((tuning.Size == 0) || (tuning.Size > 70))
                {
                    tuning.Size = 70;
                }
                framIndex++;
                configAddresses.Add(framTable.PulseWidthTuningConfigurationAddress | 0x80000000);
                configSizes.Add((int)tuning.Size);
            }
            // Reads all valid FRAM blocks in one call, each at its clamped size and each starting
            // with its own size word.
            configData = device.ReadMemory(configAddresses, configSizes, null);
            // Parsing starts again at configIndex 0 and follows the order in which blocks were
            // added to configAddresses above.
            if (pump != null)
            {
                pump.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(pump);
                configIndex++;
            }
            if (tune != null)
            {
                tune.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(tune);
                configIndex++;
            }
            if (control != null)
            {
                control.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(control);
                configIndex++;
            }
            if (mapSwitch != null)
            {
                mapSwitch.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(mapSwitch);
                configIndex++;
            }
            if (shift != null)
            {
                shift.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(shift);
                configIndex++;
            }
            if (limiter != null)
            {
                limiter.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(limiter);
                configIndex++;
            }
            if (xtend != null)
            {
                xtend.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(xtend);
                configIndex++;
            }
            if (speedLimiter != null)
            {
                speedLimiter.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(speedLimiter);
                configIndex++;
            }
            if (fuel != null)
            {
                fuel.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(fuel);
                configIndex++;
            }
            if (wideband != null)
            {
                wideband.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(wideband);
                configIndex++;
            }
            if (tps != null)
            {
                tps.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(tps);
                configIndex++;
            }
            if (gear != null)
            {
                gear.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(gear);
                configIndex++;
            }
            if (pressure != null)
            {
                pressure.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(pressure);
                configIndex++;
            }
            if (temperature != null)
            {
                temperature.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(temperature);
                configIndex++;
            }
            if (trim != null)
            {
                trim.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(trim);
                configIndex++;
            }
            if (j1850 != null)
            {
                j1850.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(j1850);
                configIndex++;
            }
            if (rx != null)
            {
                rx.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(rx);
                configIndex++;
            }
            if (tx != null)
            {
                tx.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(tx);
                configIndex++;
            }
            if (voltage != null)
            {
                voltage.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(voltage);
                configIndex++;
            }
            if (network != null)
            {
                network.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(network);
                configIndex++;
            }
            if (pot != null)
            {
                pot.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(pot);
                configIndex++;
            }
            if (map != null)
            {
                map.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(map);
                configIndex++;
            }
            if (o2 != null)
            {
                o2.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(o2);
                configIndex++;
            }
            if (tuning != null)
            {
                // The last FRAM block needs no increment, because configData is not read again.
                tuning.DeserializeBinary(configData[configIndex]);
                dataFile.AddConfiguration(tuning);
            }
            // The DataFile always holds the manufacturing, default-address and boot-info blocks
            // and the two flash address tables. It also holds every configuration block whose
            // address passed validation. Blocks with invalid addresses are simply absent, and a
            // warning is logged only for the RO, RW and FRAM tables.
            return dataFile;
        }
    }
}
