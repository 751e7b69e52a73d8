/*
 * Turns an edited PC5 configuration data file into a memory image and hands it to the device's
 * write setup. Write compares the new data file with the previous one to list the changed
 * configurations and decides whether addresses must be recomputed. ReaddressConfigurations then
 * packs configurations into fixed regions and records their addresses in the address tables.
 * ValidateConfigAddresses checks those addresses, and GetMemoryImageToWrite serializes each listed
 * configuration at its table address. The modifiedConfigs list is the shared state:
 * GetModifiedConfigurations fills it, the readdress step adds and removes names, and the image
 * builder writes only what it holds.
 */
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.Memory;
using DORLATIX.Diagnostics;
using System;
using System.Collections.Generic;

namespace DORLATIX.Devices.PC5.Configs.DataFiles
{
  /// <summary>
  /// Holds no state of its own: every method works on the data files and list passed in.
  /// Readdressing changes the address-table configurations inside dataFile directly, through
  /// property setters and SetValue.
  /// </summary>
  public static class DataFileWriter
  {
    #region Public Interface

    /// <summary>
    /// prevDataFile may be null when there is no earlier file; then every configuration counts as
    /// modified and a full readdress runs. If modifiedConfigs ends up empty, nothing is handed to
    /// the device. On a validation failure this throws, but by then the readdress has already
    /// rewritten the address tables inside dataFile. The three block and sector lists go to
    /// device.SetupWriteMemory as they are.
    /// </summary>
    public static void Write( BaseDevice device, DataFile prevDataFile, DataFile dataFile, 
      List<Memory.MemoryBlock> blocksFram, List<Memory.MemoryBlock> blocksFlash, List<Memory.MemorySector> sectors )
    {
      // GetModifiedConfigurations appends to this list and does not clear it, so it starts empty
      // here. Its contents then steer both the readdress and which bytes go into the image.
      var modifiedConfigs = new List<string>();
      GetModifiedConfigurations( prevDataFile, dataFile, modifiedConfigs );

      // If a datafile was origianlly there with x number of confiugrations, then assume that we do not need a readdress
      bool readdress = true;
      // Without a previous file, readdress stays true and the loop below does nothing, so every
      // configuration is placed fresh.
      if( prevDataFile != null )
      {
        // Differing counts force a readdress. Equal counts leave the decision to the
        // per-configuration checks below. Example: 30 configurations before and 31 now gives true.
        readdress = !( dataFile.Configurations.Count == prevDataFile.Configurations.Count );
      }

      // If the size of any of the configurations have changed, then a readdress is needed.
      foreach( var v in dataFile.Configurations.Values )
      {
        if( prevDataFile != null )
        {
          // The lookup is by DisplayName, the same key GetModifiedConfigurations uses.
          var prevConfig = prevDataFile.GetConfigurationByName( v.DisplayName );
          // A configuration with no match in the previous file has no prior address, so it forces
          // a readdress and the scan stops.
          if( prevConfig == null )
          {
            readdress = true;
            break;
          }

          bool hasSize = false;
          // Only configurations that expose a property named Size are size-compared.
          // Configurations without one cannot trigger a readdress through this test.
          foreach( var p in v.GetPropertyNames() )
          {
            if( p == "Size" )
            {
              hasSize = true;
              break;
            }
          }

          if( hasSize )
          {
            // Configurations are packed back to back, so a change in one Size moves every later
            // block in the same region. Example: Analog growing from 0x40 to 0x48 bytes shifts
            // Digital and EX by 8.
            uint thisSize = (uint)v.GetValue( "Size" );
            uint prevSize = (uint)prevConfig.GetValue( "Size" );
            
            if( thisSize != prevSize )
            {
              readdress = true;
              break;
            }
          }
        }
      }

      // The log lines record which path was taken. The readdress itself only acts on regions whose
      // members are listed in modifiedConfigs, plus the FRAM region.
      if( readdress )
      {
        Logger.Info( "PC5.DataFileWriter.Write - Datafile needed readdress.", "" );
        ReaddressConfigurations( prevDataFile, dataFile, modifiedConfigs );
      }
      else
      {
        Logger.Info( "PC5.DataFileWriter.Write - No Datafile readdress needed.", "" );
      }

      // Validation and the image build run only when something is listed. A readdress that listed
      // nothing writes nothing.
      if( modifiedConfigs.Count > 0 )
      {
        // Validation runs after readdressing, so it checks the addresses that will actually be
        // written.
        if( !ValidateConfigAddresses( dataFile ) )
        {
          Logger.Error( "PC5.DataFileWriter.Write - Invalid datafile.", "" );
          // Thrown before any image is built, so the device receives nothing when any range or
          // overlap check fails.
          throw new Exception( "Datafile is invalid. Contains bad addresses or memory overlaps." );
        }
        else
        {
          Logger.Info( "PC5.DataFileWriter.Write - Valid datafile.", "" );
        }

        // The image holds only the listed configurations, plus any extra bytes added for specific
        // names.
        var memImage = GetMemoryImageToWrite( dataFile, modifiedConfigs );
        // The image and the three memory lists are passed on together.
        device.SetupWriteMemory( memImage, blocksFram, blocksFlash, sectors );
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Checks every address recorded in the default, flash and FRAM address tables of dataFile.
    /// Each address must first lie in its allowed range, and no other configuration's start may
    /// fall inside its block. isValid only ever changes from true to false, and all checks still
    /// run so that each problem is logged. Throws when the Default Address Table is missing. A
    /// table entry whose configuration is absent from dataFile is range-checked but not
    /// overlap-checked.
    /// </summary>
    private static bool ValidateConfigAddresses( DataFile dataFile )
    {
      // Are config addresses within their required regions...

      // Are any configs overlapping any others...          

      bool isValid = true;
      // All five tables are fetched once by name, cast to their concrete types and reused by every
      // check below.
      var dat = (DefaultAddressTable)dataFile.GetConfigurationByName( "Default Address Table" );
      var roFlash = (ROFlashAddressTable)dataFile.GetConfigurationByName( "Read Only Flash Address Table" );
      var rwFlash = (RWFlashAddressTable)dataFile.GetConfigurationByName( "Read Write Flash Address Table" );
      var fram = (FeatureAddressTable)dataFile.GetConfigurationByName( "Feature Address Table" );
      var framTable = (FramAddressTable)dataFile.GetConfigurationByName( "Fram Address Table" );

      if( dat != null )
      {
        #region Read Only Flash Configurations...

        // These bounds are tighter than IsValidFlashAddress's limit of 0x7CFFF: 0x6000 through
        // 0x27FFF inclusive. ReaddressConfigurations places this table at 0x7000, which is inside
        // the range.
        if( ( dat.ReadOnlyFlashAddressTableConfigurationAddress < 0x6000 ) ||
          ( dat.ReadOnlyFlashAddressTableConfigurationAddress > 0x27FFF ) )
        {
          // Error, you'll overwrite the boot loader or signature
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - ReadOnlyFlashAddressTableConfigurationAddress Address was invalid.", "" );
        }
        else if( roFlash != null )
        {
          // The overlap check runs only when the range test passes, so an out-of-range address
          // logs one error, not two.
          if( CheckForFlashOverlaps( dataFile, roFlash, dat.ReadOnlyFlashAddressTableConfigurationAddress, roFlash.Size ) )
          {
            // Error, The config overlaps another config...
            isValid = false;
            Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - ReadOnlyFlashAddressTableConfigurationAddress detected a collision with another config.", "" );
          }
        }

        // The read-write table gets the same bounds. ReaddressConfigurations places it at 0x8000.
        if( ( dat.ReadWriteFlashAddressTableConfigurationAddress < 0x6000 ) ||
          ( dat.ReadWriteFlashAddressTableConfigurationAddress > 0x27FFF ) )
        {
          // Error, you'll overwrite the boot loader or signature
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - ReadWriteFlashAddressTableConfigurationAddress Address was invalid.", "" );
        }
        else if( rwFlash != null )
        {
          // The block spans 0x8000 up to 0x8000 plus the table's Size once readdressed, so any
          // flash configuration starting inside that span counts as a collision.
          if( CheckForFlashOverlaps( dataFile, rwFlash, dat.ReadWriteFlashAddressTableConfigurationAddress, rwFlash.Size ) )
          {
            // Error, The config overlaps another config...
            isValid = false;
            Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - ReadWriteFlashAddressTableConfigurationAddress detected a collision with another config.", "" );
          }
        }

        // Only a lower bound is enforced for the Fram Address Table. ReaddressConfigurations puts
        // it at 0x6800, the smallest value accepted here.
        if( dat.FramAddressTableConfigurationAddress < 0x6800 )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - FramAddressTableConfigurationAddress Address was invalid.", "" );
        }
        else if( framTable != null )
        {
          // This table's overlap is tested with CheckForFlashOverlaps, against the flash-side
          // entries.
          if( CheckForFlashOverlaps( dataFile, framTable, dat.FramAddressTableConfigurationAddress, framTable.Size ) )
          {
            // Error, The config overlaps another config...
            isValid = false;
            Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - FramAddressTableConfigurationAddress detected a collision with another config.", "" );
          }
        }

        #endregion

        #region Fram Flash Configurations...

        // TableListAddress goes through the FRAM range test only. No overlap check follows for it.
        if( !IsValidFRAMAddress( dat.TableListAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - TableListAddress Address was invalid.", "" );
        }

        // Each feature configuration follows the same pattern. Its address from the Feature
        // Address Table must pass IsValidFRAMAddress. Only then, and only if the configuration
        // exists in dataFile, is its span checked against every other FRAM entry. The cast to the
        // concrete type throws InvalidCastException if a configuration of that name has another
        // type; a missing one is simply null.
        if( !IsValidFRAMAddress( fram.AccelPumpConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - AccelPumpConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var accelPumpConfig = (DORLATIX.Devices.PC5.Configs.AccelPump)dataFile.GetConfigurationByName( "Accel Pump" );
          if( accelPumpConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, accelPumpConfig, fram.AccelPumpConfigurationAddress, accelPumpConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - AccelPumpConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        // Same pattern, for the Auto Tune entry of the Feature Address Table.
        if( !IsValidFRAMAddress( fram.AutoTuneConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - AutoTuneConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var autoTuneConfig = (DORLATIX.Devices.PC5.Configs.AutoTune)dataFile.GetConfigurationByName( "Auto Tune" );
          if( autoTuneConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, autoTuneConfig, fram.AutoTuneConfigurationAddress, autoTuneConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - AutoTuneConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( fram.LaunchControlConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - LaunchControlConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var launchControlConfig = (DORLATIX.Devices.PC5.Configs.LaunchControl)dataFile.GetConfigurationByName( "Launch Control" );
          if( launchControlConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, launchControlConfig, fram.LaunchControlConfigurationAddress, launchControlConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - LaunchControlConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( fram.MapSwitchConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - MapSwitchConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var mapSwitchConfig = (DORLATIX.Devices.PC5.Configs.MapSwitch)dataFile.GetConfigurationByName( "Map Switch" );
          if( mapSwitchConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, mapSwitchConfig, fram.MapSwitchConfigurationAddress, mapSwitchConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - MapSwitchConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( fram.QuickShifterConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - QuickShifterConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var quickShiftConfig = (DORLATIX.Devices.PC5.Configs.QuickShift)dataFile.GetConfigurationByName( "Quick Shifter" );
          if( quickShiftConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, quickShiftConfig, fram.QuickShifterConfigurationAddress, quickShiftConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - QuickShifterConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( fram.RevLimiterConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - RevLimiterConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var revLimiterConfig = (DORLATIX.Devices.PC5.Configs.RevLimiter)dataFile.GetConfigurationByName( "Rev Limiter" );
          if( revLimiterConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, revLimiterConfig, fram.RevLimiterConfigurationAddress, revLimiterConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - RevLimiterConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( fram.RevXtendConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - RevXtendConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          // The Rev Xtend block is checked here like any other. The feature key that
          // GetMemoryImageToWrite writes separately, at 0x7B00 in FRAM, is not part of these
          // checks.
          var revXtendConfig = (DORLATIX.Devices.PC5.Configs.RevXtend)dataFile.GetConfigurationByName( "Rev Xtend" );
          if( revXtendConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, revXtendConfig, fram.RevXtendConfigurationAddress, revXtendConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - RevXtendConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( fram.SpeedLimiterConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - SpeedLimiterConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var speedLimiterConfig = (DORLATIX.Devices.PC5.Configs.SpeedLimiter)dataFile.GetConfigurationByName( "Speed Limiter" );
          if( speedLimiterConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, speedLimiterConfig, fram.SpeedLimiterConfigurationAddress, speedLimiterConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - SpeedLimiterConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( fram.StartFuelConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - StartFuelConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var startFuelConfig = (DORLATIX.Devices.PC5.Configs.StartFuel)dataFile.GetConfigurationByName( "Start Fuel" );
          if( startFuelConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, startFuelConfig, fram.StartFuelConfigurationAddress, startFuelConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - StartFuelConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        // From here on, the addresses come from the Fram Address Table instead of the Feature
        // Address Table. The range and overlap pattern is unchanged.
        if( !IsValidFRAMAddress( framTable.CANReceiveConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - CANReceiveConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var canReceiveConfig = (DORLATIX.Devices.PC5.Configs.CanRx)dataFile.GetConfigurationByName( "CAN Receive" );
          if( canReceiveConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, canReceiveConfig, framTable.CANReceiveConfigurationAddress, canReceiveConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - CANReceiveConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( framTable.CANTransmitConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - CANTransmitConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var canTransmitConfig = (DORLATIX.Devices.PC5.Configs.CanTx)dataFile.GetConfigurationByName( "CAN Transmit" );
          if( canTransmitConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, canTransmitConfig, framTable.CANTransmitConfigurationAddress, canTransmitConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - CANTransmitConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( framTable.EngineTemperatureConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - EngineTemperatureConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var engTempConfig = (DORLATIX.Devices.PC5.Configs.EngineTemperature)dataFile.GetConfigurationByName( "Engine Temperature" );
          if( engTempConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, engTempConfig, framTable.EngineTemperatureConfigurationAddress, engTempConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - EngineTemperatureConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        // The Feature Address Table is itself a FRAM configuration, so its own block is
        // overlap-checked against the FRAM entries. CheckForFRAMOverlaps skips the entry carrying
        // its own name.
        if( !IsValidFRAMAddress( framTable.FeatureAddressTableConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - FeatureAddressTableConfigurationAddress Address was invalid.", "" );
        }
        else if( fram != null )
        {
          if( CheckForFRAMOverlaps( dataFile, fram, framTable.FeatureAddressTableConfigurationAddress, fram.Size ) )
          {
            // Error, The config overlaps another config...
            isValid = false;
            Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - FeatureAddressTableConfigurationAddress detected a collision with another config.", "" );
          }
        }

        if( !IsValidFRAMAddress( framTable.GlobalTrimConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - GlobalTrimConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var globalTrimConfig = (DORLATIX.Devices.PC5.Configs.GlobalTrim)dataFile.GetConfigurationByName( "Global Trim" );
          if( globalTrimConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, globalTrimConfig, framTable.GlobalTrimConfigurationAddress, globalTrimConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - GlobalTrimConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( framTable.J1850ConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - J1850ConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var j1850Config = (DORLATIX.Devices.PC5.Configs.J1850)dataFile.GetConfigurationByName( "J1850" );
          if( j1850Config != null )
          {
            if( CheckForFRAMOverlaps( dataFile, j1850Config, framTable.J1850ConfigurationAddress, j1850Config.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - J1850ConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( framTable.MultiMapConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - MultiMapConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var multimapConfig = (DORLATIX.Devices.PC5.Configs.MultiMap)dataFile.GetConfigurationByName( "Multi Map" );
          if( multimapConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, multimapConfig, framTable.MultiMapConfigurationAddress, multimapConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - MultiMapConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( framTable.NetworkConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - NetworkConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var networkConfig = (DORLATIX.Devices.PC5.Configs.Network)dataFile.GetConfigurationByName( "Network" );
          if( networkConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, networkConfig, framTable.NetworkConfigurationAddress, networkConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - NetworkConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( framTable.O2ConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - O2ConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var o2Config = (DORLATIX.Devices.PC5.Configs.O2)dataFile.GetConfigurationByName( "O2" );
          if( o2Config != null )
          {
            if( CheckForFRAMOverlaps( dataFile, o2Config, framTable.O2ConfigurationAddress, o2Config.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - O2ConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( framTable.PressureConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - PressureConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var pressureConfig = (DORLATIX.Devices.PC5.Configs.Pressure)dataFile.GetConfigurationByName( "Pressure" );
          if( pressureConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, pressureConfig, framTable.PressureConfigurationAddress, pressureConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - PressureConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( framTable.PulseWidthTuningConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - PulseWidthTuningConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var pulseWidthTuningConfig = (DORLATIX.Devices.PC5.Configs.PulseWidthTuning)dataFile.GetConfigurationByName( "Pulse Width Tuning" );
          if( pulseWidthTuningConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, pulseWidthTuningConfig, framTable.PulseWidthTuningConfigurationAddress, pulseWidthTuningConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - PulseWidthTuningConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( framTable.SpeedGearConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - SpeedGearConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var speedGearConfig = (DORLATIX.Devices.PC5.Configs.SpeedGear)dataFile.GetConfigurationByName( "Speed Gear" );
          if( speedGearConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, speedGearConfig, framTable.SpeedGearConfigurationAddress, speedGearConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - SpeedGearConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( framTable.SystemVoltageConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - SystemVoltageConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var systemVoltConfig = (DORLATIX.Devices.PC5.Configs.SystemVoltage)dataFile.GetConfigurationByName( "System Voltage" );
          if( systemVoltConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, systemVoltConfig, framTable.SystemVoltageConfigurationAddress, systemVoltConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - SystemVoltageConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( framTable.TPSConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - TPSConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var tpsConfig = (DORLATIX.Devices.PC5.Configs.Tps)dataFile.GetConfigurationByName( "TPS" );
          if( tpsConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, tpsConfig, framTable.TPSConfigurationAddress, tpsConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - TPSConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( framTable.TrimPotConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - TrimPotConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var trimPotConfig = (DORLATIX.Devices.PC5.Configs.TrimPot)dataFile.GetConfigurationByName( "Trim Pot" );
          if( trimPotConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, trimPotConfig, framTable.TrimPotConfigurationAddress, trimPotConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - TrimPotConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFRAMAddress( framTable.WidebandConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - WidebandConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var wbConfig = (DORLATIX.Devices.PC5.Configs.Wideband)dataFile.GetConfigurationByName( "Wideband" );
          if( wbConfig != null )
          {
            if( CheckForFRAMOverlaps( dataFile, wbConfig, framTable.WidebandConfigurationAddress, wbConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - WidebandConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }
        #endregion

        #region Read Only and Read Write Flash Configurations...

        // Flash configurations use IsValidFlashAddress (up to 0x7CFFF) and CheckForFlashOverlaps.
        // They are only compared with flash-side entries, never with FRAM ones.
        if( !IsValidFlashAddress( roFlash.AnalogConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - AnalogConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var analogConfig = (DORLATIX.Devices.PC5.Configs.Analog)dataFile.GetConfigurationByName( "Analog" );
          if( analogConfig != null )
          {
            if( CheckForFlashOverlaps( dataFile, analogConfig, roFlash.AnalogConfigurationAddress, analogConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - AnalogConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFlashAddress( roFlash.DigitalConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - DigitalConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var digitalConfig = (DORLATIX.Devices.PC5.Configs.Digital)dataFile.GetConfigurationByName( "Digital" );
          if( digitalConfig != null )
          {
            if( CheckForFlashOverlaps( dataFile, digitalConfig, roFlash.DigitalConfigurationAddress, digitalConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - DigitalConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFlashAddress( roFlash.EXConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - EXConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var exConfig = (DORLATIX.Devices.PC5.Configs.EX)dataFile.GetConfigurationByName( "EX" );
          if( exConfig != null )
          {
            if( CheckForFlashOverlaps( dataFile, exConfig, roFlash.EXConfigurationAddress, exConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - EXConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFlashAddress( roFlash.SystemInfoConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - SystemInfoConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var systemInfoConfig = (DORLATIX.Devices.PC5.Configs.SystemInfo)dataFile.GetConfigurationByName( "System Info" );
          if( systemInfoConfig != null )
          {
            if( CheckForFlashOverlaps( dataFile, systemInfoConfig, roFlash.SystemInfoConfigurationAddress, systemInfoConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - SystemInfoConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        // Read-write flash entries come from the Read Write Flash Address Table but share one
        // overlap pool with the read-only entries. A Channel block running into the Analog block
        // is therefore caught.
        if( !IsValidFlashAddress( rwFlash.ChannelConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - ChannelConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var channelConfig = (DORLATIX.Devices.PC5.Configs.Channel)dataFile.GetConfigurationByName( "Channel" );
          if( channelConfig != null )
          {
            if( CheckForFlashOverlaps( dataFile, channelConfig, rwFlash.ChannelConfigurationAddress, channelConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - ChannelConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFlashAddress( rwFlash.DeviceConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - DeviceConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var deviceConfig = (DORLATIX.Devices.PC5.Configs.Device)dataFile.GetConfigurationByName( "Device" );
          if( deviceConfig != null )
          {
            if( CheckForFlashOverlaps( dataFile, deviceConfig, rwFlash.DeviceConfigurationAddress, deviceConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - DeviceConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFlashAddress( rwFlash.HighVoltageFlybackConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - HighVoltageFlybackConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var hvFlybackConfig = (DORLATIX.Devices.PC5.Configs.HVFlyback)dataFile.GetConfigurationByName( "High Voltage Flyback" );
          if( hvFlybackConfig != null )
          {
            if( CheckForFlashOverlaps( dataFile, hvFlybackConfig, rwFlash.HighVoltageFlybackConfigurationAddress, hvFlybackConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - HighVoltageFlybackConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }

        if( !IsValidFlashAddress( rwFlash.VRConfigurationAddress ) )
        {
          isValid = false;
          Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - VRConfigurationAddress Address was invalid.", "" );
        }
        else
        {
          var vrConfig = (DORLATIX.Devices.PC5.Configs.VR)dataFile.GetConfigurationByName( "VR" );
          if( vrConfig != null )
          {
            if( CheckForFlashOverlaps( dataFile, vrConfig, rwFlash.VRConfigurationAddress, vrConfig.Size ) )
            {
              // Error, The config overlaps another config...
              isValid = false;
              Logger.Error( "PC5.DataFileWriter.ValidateConfigAddresses - VRConfigurationAddress detected a collision with another config.", "" );
            }
          }
        }
        #endregion
      }
      else
      {
        // Error, no default config...
        throw new Exception( "Invalid data file cannot be validated. Missing defaultAddressTable." );
      }

      // False when any single check failed. Each failure has already been logged by name.
      return isValid;
    }

    /// <summary>
    /// Returns true when the start of any other flash-side configuration, or of either flash
    /// address table, falls inside [address, address + length). Only starts are compared. A block
    /// that begins before address and reaches into it is found when that earlier block is checked
    /// in its own turn. The entry whose name equals config.Name is skipped, so a block does not
    /// collide with itself. Example: address 0x7018 and length 0x40, with Analog at 0x7040; Analog
    /// lies inside and is not config, so the result is true.
    /// </summary>
    private static bool CheckForFlashOverlaps( DataFile dataFile, IConfiguration config, uint address, uint length )
    {
      bool overlaps = false;

      // The Default Address Table supplies the two flash table addresses; without it this throws,
      // just as the caller does.
      var dat = (DefaultAddressTable)dataFile.GetConfigurationByName( "Default Address Table" );
      if( dat != null )
      {
        // Both flash tables are read here whenever the Default Address Table exists.
        var roFlash = (ROFlashAddressTable)dataFile.GetConfigurationByName( "Read Only Flash Address Table" );
        var rwFlash = (RWFlashAddressTable)dataFile.GetConfigurationByName( "Read Write Flash Address Table" );

        // Compared against the table addresses stored in the Default Address Table, which
        // ReaddressConfigurations sets to 0x7000 and 0x8000.
        if( ( dat.ReadOnlyFlashAddressTableConfigurationAddress >= address ) &&
          ( dat.ReadOnlyFlashAddressTableConfigurationAddress < ( address + length ) ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Read Only Flash Address Table" )
          {
            overlaps = true;
          }
        }

        if( ( dat.ReadWriteFlashAddressTableConfigurationAddress >= address ) &&
          ( dat.ReadWriteFlashAddressTableConfigurationAddress < ( address + length ) ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Read Write Flash Address Table" )
          {
            overlaps = true;
          }
        }

        // Unlike the tests around it, this one ignores address and length. It flags every caller
        // except the Fram Address Table itself whenever that table's recorded address is below
        // 0x6800.
        if( dat.FramAddressTableConfigurationAddress < 0x6800 )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Fram Address Table" )
          {
            overlaps = true;
          }
        }

        // An entry must pass IsValidFlashAddress before its start is compared. A cleared entry of
        // 0 passes that test, but it lies inside the range only when address is 0.
        if( IsValidFlashAddress( roFlash.AnalogConfigurationAddress ) && StartsWithin( roFlash.AnalogConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Analog" )
          {
            overlaps = true;
          }
        }

        if( IsValidFlashAddress( roFlash.DigitalConfigurationAddress ) && StartsWithin( roFlash.DigitalConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Digital" )
          {
            overlaps = true;
          }
        }

        if( IsValidFlashAddress( roFlash.EXConfigurationAddress ) && StartsWithin( roFlash.EXConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "EX" )
          {
            overlaps = true;
          }
        }

        if( IsValidFlashAddress( roFlash.SystemInfoConfigurationAddress ) && StartsWithin( roFlash.SystemInfoConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "System Info" )
          {
            overlaps = true;
          }
        }

        // Read-write entries join the same pool, so the flash test finds collisions across both
        // flash tables.
        if( IsValidFlashAddress( rwFlash.ChannelConfigurationAddress ) && StartsWithin( rwFlash.ChannelConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Channel" )
          {
            overlaps = true;
          }
        }

        if( IsValidFlashAddress( rwFlash.DeviceConfigurationAddress ) && StartsWithin( rwFlash.DeviceConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Device" )
          {
            overlaps = true;
          }
        }

        if( IsValidFlashAddress( rwFlash.HighVoltageFlybackConfigurationAddress ) && StartsWithin( rwFlash.HighVoltageFlybackConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "High Voltage Flyback" )
          {
            overlaps = true;
          }
        }

        if( IsValidFlashAddress( rwFlash.VRConfigurationAddress ) && StartsWithin( rwFlash.VRConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "VR" )
          {
            overlaps = true;
          }
        }
      }
      else
      {
        // Error, no default config...
        throw new Exception( "Invalid data file cannot be validated. Missing defaultAddressTable." );
      }

      // The result is true if any single entry matched. The loop does not stop at the first match.
      return overlaps;
    }

    /// <summary>
    /// Applies the same start-inside-range test as the flash version, over the Feature Address
    /// Table and Fram Address Table entries. Entries are compared exactly as stored in the tables.
    /// address and length must therefore be in that same form, which they are when taken from those
    /// tables as ValidateConfigAddresses does.
    /// </summary>
    private static bool CheckForFRAMOverlaps( DataFile dataFile, IConfiguration config, uint address, uint length )
    {
      bool overlaps = false;

      // The Default Address Table is required here only as a presence check; its FRAM entry is not
      // compared in this method.
      var dat = (DefaultAddressTable)dataFile.GetConfigurationByName( "Default Address Table" );
      if( dat != null )
      {
        var fram = (FeatureAddressTable)dataFile.GetConfigurationByName( "Feature Address Table" );
        // Example: Map Switch at 0x6878 and a caller span of address 0x6850 with length 0x30 give
        // 0x6878 outside [0x6850, 0x6880)? No: 0x6878 is less than 0x6880, so it is inside, and
        // the result is true unless config is Map Switch.
        if( IsValidFRAMAddress( fram.AccelPumpConfigurationAddress ) && StartsWithin( fram.AccelPumpConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Accel Pump" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( fram.AutoTuneConfigurationAddress ) && StartsWithin( fram.AutoTuneConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Auto Tune" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( fram.LaunchControlConfigurationAddress ) && StartsWithin( fram.LaunchControlConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Launch Control" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( fram.MapSwitchConfigurationAddress ) && StartsWithin( fram.MapSwitchConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Map Switch" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( fram.QuickShifterConfigurationAddress ) && StartsWithin( fram.QuickShifterConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Quick Shifter" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( fram.RevLimiterConfigurationAddress ) && StartsWithin( fram.RevLimiterConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Rev Limiter" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( fram.RevXtendConfigurationAddress ) && StartsWithin( fram.RevXtendConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Rev Xtend" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( fram.SpeedLimiterConfigurationAddress ) && StartsWithin( fram.SpeedLimiterConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Speed Limiter" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( fram.StartFuelConfigurationAddress ) && StartsWithin( fram.StartFuelConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Start Fuel" )
          {
            overlaps = true;
          }
        }

        // The Fram Address Table entries are checked after the feature ones. Both tables are read
        // here whenever the Default Address Table exists.
        var framTable = (FramAddressTable)dataFile.GetConfigurationByName( "Fram Address Table" );
        if( IsValidFRAMAddress( framTable.CANReceiveConfigurationAddress ) && StartsWithin( framTable.CANReceiveConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "CAN Receive" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.CANTransmitConfigurationAddress ) && StartsWithin( framTable.CANTransmitConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "CAN Transmit" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.EngineTemperatureConfigurationAddress ) && StartsWithin( framTable.EngineTemperatureConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Engine Temperature" )
          {
            overlaps = true;
          }
        }

        // The Feature Address Table's own start is in the pool, so a FRAM configuration packed
        // over it is reported as a collision.
        if( IsValidFRAMAddress( framTable.FeatureAddressTableConfigurationAddress ) && StartsWithin( framTable.FeatureAddressTableConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Feature Address Table" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.GlobalTrimConfigurationAddress ) && StartsWithin( framTable.GlobalTrimConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Global Trim" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.J1850ConfigurationAddress ) && StartsWithin( framTable.J1850ConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "J1850" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.MultiMapConfigurationAddress ) && StartsWithin( framTable.MultiMapConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Multi Map" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.NetworkConfigurationAddress ) && StartsWithin( framTable.NetworkConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Network" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.O2ConfigurationAddress ) && StartsWithin( framTable.O2ConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "O2" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.PressureConfigurationAddress ) && StartsWithin( framTable.PressureConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Pressure" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.PulseWidthTuningConfigurationAddress ) && StartsWithin( framTable.PulseWidthTuningConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Pulse Width Tuning" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.SpeedGearConfigurationAddress ) && StartsWithin( framTable.SpeedGearConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Speed Gear" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.SystemVoltageConfigurationAddress ) && StartsWithin( framTable.SystemVoltageConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "System Voltage" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.TPSConfigurationAddress ) && StartsWithin( framTable.TPSConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "TPS" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.TrimPotConfigurationAddress ) && StartsWithin( framTable.TrimPotConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Trim Pot" )
          {
            overlaps = true;
          }
        }

        if( IsValidFRAMAddress( framTable.WidebandConfigurationAddress ) && StartsWithin( framTable.WidebandConfigurationAddress, address, length ) )
        {
          // Error, The config overlaps the configuration
          if( config.Name != "Wideband" )
          {
            overlaps = true;
          }
        }
      }
      else
      {
        // Error, no default config...
        throw new Exception( "Invalid data file cannot be validated. Missing defaultAddressTable." );
      }

      return overlaps;
    }

    /// <summary>
    /// True when a block's start lies in the range of length bytes from address.
    /// </summary>
    private static bool StartsWithin( uint start, uint address, uint length )
    {
      // The range is half-open: start equal to address counts, start equal to address + length
      // does not. Example: address 0x6810 with length 0x20 accepts 0x6810 through 0x682F.
      return ( start >= address ) && ( start < ( address + length ) );
    }

    private static bool IsValidFlashAddress( uint address )
    {
      bool isValid = false;
      // Accepts 0 through 0x7CFFF inclusive. That includes 0, the value ProcessReaddress stores
      // for an absent configuration.
      if( address <= 0x7CFFF )
      {
        isValid = true;
      }

      return isValid;
    }

    private static bool IsValidFRAMAddress( uint address )
    {
      bool isValid = false;

      // Bit 31 is masked off first, so an address marked with 0x80000000, as in the memory image,
      // is judged by its low bits. Example: 0x80006800 becomes 0x6800 and passes; 0x8000 fails.
      if( ( address & 0x7fffffff ) <= 0x7FFF )
      {
        isValid = true;
      }

      return isValid;
    }

    /// <summary>
    /// Lays out configurations back to back in three regions, each starting with its address table
    /// at a fixed address, and writes the resulting addresses into the tables. The read-only and
    /// read-write flash regions are rebuilt only when one of their configurations is in
    /// modifiedConfigs. The FRAM region is rebuilt whenever the Fram Address Table exists.
    /// Configurations whose address changes, and tables whose contents changed, are appended to
    /// modifiedConfigs so the image includes them. Does nothing when the Default Address Table is
    /// missing.
    /// </summary>
    public static void ReaddressConfigurations( DataFile prevDataFile, DataFile dataFile, List<string> modifiedConfigs )
    {
      DefaultAddressTable dat = (DefaultAddressTable)dataFile.GetConfigurationByName( "Default Address Table" );
      if( dat != null )
      {
        // Readdress the flash areas...
        if( modifiedConfigs.Exists( s => { return s == "System Info" || s == "Analog" || s == "Digital" || s == "EX" || s == "Read Only Flash Address Table"; } ) )
        {
          // Example with a table Size of 0x18: the table sits at 0x7000 and System Info starts at
          // 0x7018. Each following configuration starts where the previous one ends, in the order
          // of the calls below. Reordering the calls moves every later block.
          ROFlashAddressTable roFlashAddrTbl = (ROFlashAddressTable)dataFile.GetConfigurationByName( "Read Only Flash Address Table" );
          if( roFlashAddrTbl != null )
          {
            // The previous table is null when there is no previous file or it lacked this table.
            // ProcessReaddress then sets every entry.
            IConfiguration prevRoFlashAddrTbl = prevDataFile?.GetConfigurationByName( "Read Only Flash Address Table" );

            // 0x7000 lies within the 0x6000 to 0x27FFF range that ValidateConfigAddresses demands
            // for this table.
            dat.ReadOnlyFlashAddressTableConfigurationAddress = 0x7000;

            uint nextAddress = 0x7000 + roFlashAddrTbl.Size;
            // The hex argument is the minimum Size the address table must have for
            // ProcessReaddress to accept this entry. The returned address is where the next
            // configuration starts.
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "System Info" ), prevRoFlashAddrTbl, roFlashAddrTbl, "SystemInfoConfigurationAddress", 0x8, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Analog" ), prevRoFlashAddrTbl, roFlashAddrTbl, "AnalogConfigurationAddress", 0xC, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Digital" ), prevRoFlashAddrTbl, roFlashAddrTbl, "DigitalConfigurationAddress", 0x10, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "EX" ), prevRoFlashAddrTbl, roFlashAddrTbl, "EXConfigurationAddress", 0x14, nextAddress, modifiedConfigs );

            // Skipped when the table is already listed, so it is not added twice. Otherwise it is
            // added when there is no previous table or CompareTo reports a difference, which
            // covers entries ProcessReaddress has just rewritten.
            if( !modifiedConfigs.Exists( s => { return s == "Read Only Flash Address Table"; } ) )
            {
              if( prevRoFlashAddrTbl == null || roFlashAddrTbl.CompareTo( prevRoFlashAddrTbl ) != 0 )
              {
                modifiedConfigs.Add( "Read Only Flash Address Table" );
              }
            }
          }
          else
          {
            // Without a read-only table, its address in the Default Address Table is cleared to 0,
            // and none of the region's configurations get new addresses.
            dat.ReadOnlyFlashAddressTableConfigurationAddress = 0x0;
          }
        }
        else
        {
          // Nothing in this region is listed, so the table is not written. List.Remove drops only
          // the first occurrence and does nothing if the name is absent.
          modifiedConfigs.Remove( "Read Only Flash Address Table" );
        }

        // The read-write region is gated the same way, on its four configurations and its own
        // table.
        if( modifiedConfigs.Exists( s => { return s == "Device" || s == "Channel" || s == "VR" || s == "High Voltage Flyback" || s == "Read Write Flash Address Table"; } ) )
        {
          RWFlashAddressTable rwFlashAddrTbl = (RWFlashAddressTable)dataFile.GetConfigurationByName( "Read Write Flash Address Table" );
          if( rwFlashAddrTbl != null )
          {
            IConfiguration prevRwFlashAddrTbl = prevDataFile?.GetConfigurationByName( "Read Write Flash Address Table" );

            // The read-write region starts at 0x8000, 0x1000 above the read-only table. Read-only
            // blocks must therefore end at or below 0x8000, or the flash overlap check reports the
            // read-write table's start as a collision.
            dat.ReadWriteFlashAddressTableConfigurationAddress = 0x8000;

            uint nextAddress = 0x8000 + rwFlashAddrTbl.Size;
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Device" ), prevRwFlashAddrTbl, rwFlashAddrTbl, "DeviceConfigurationAddress", 0x8, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Channel" ), prevRwFlashAddrTbl, rwFlashAddrTbl, "ChannelConfigurationAddress", 0xC, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "VR" ), prevRwFlashAddrTbl, rwFlashAddrTbl, "VRConfigurationAddress", 0x10, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "High Voltage Flyback" ), prevRwFlashAddrTbl, rwFlashAddrTbl, "HighVoltageFlybackConfigurationAddress", 0x14, nextAddress, modifiedConfigs );

            // This is the same rule as for the read-only table: the table is added once, if new or
            // different from its previous version.
            if( !modifiedConfigs.Exists( s => { return s == "Read Write Flash Address Table"; } ) )
            {
              if( prevRwFlashAddrTbl == null || rwFlashAddrTbl.CompareTo( prevRwFlashAddrTbl ) != 0 )
              {
                modifiedConfigs.Add( "Read Write Flash Address Table" );
              }
            }
          }
          else
          {
            // Without a read-write table, its address is cleared and the region's configurations
            // keep whatever entries they had.
            dat.ReadWriteFlashAddressTableConfigurationAddress = 0x0;
          }
        }
        else
        {
          // As with the read-only region, an unchanged region's table is removed from the list so
          // it is not rewritten.
          modifiedConfigs.Remove( "Read Write Flash Address Table" );
        }

        // The FRAM region has no modified-name gate: its layout is recomputed whenever the Fram
        // Address Table exists.
        var framAddrTbl = (FramAddressTable)dataFile.GetConfigurationByName( "Fram Address Table" );
        if( framAddrTbl != null )
        {
          IConfiguration prevFramAddrTbl = prevDataFile?.GetConfigurationByName( "Fram Address Table" );

          // 0x6800 is the lowest value ValidateConfigAddresses accepts for this table. Flash also
          // uses addresses in this numeric range, but GetMemoryImageToWrite sets bit 31 on FRAM
          // addresses so the two stay apart in the image.
          dat.FramAddressTableConfigurationAddress = 0x6800;

          // Readdress the Fram Address Configurations
          uint nextAddress = 0x6800 + framAddrTbl.Size;

          // Feature Address Table...
          var featureAddrTbl = (FeatureAddressTable)dataFile.GetConfigurationByName( "Feature Address Table" );
          if( featureAddrTbl != null )
          {
            // The previous Feature table is used so that ProcessReaddress can detect moved feature
            // configurations.
            IConfiguration prevFeatureAddrTbl = prevDataFile?.GetConfigurationByName( "Feature Address Table" );
            // The Feature Address Table goes directly after the Fram Address Table, so a change in
            // the Fram table's Size moves it. This entry is not set through ProcessReaddress, so
            // no name is added for the move itself; it is left to the Fram Address Table's
            // CompareTo check further down.
            if( framAddrTbl.FeatureAddressTableConfigurationAddress != nextAddress )
            {
              // Force a readdress cause we changed the size of the feature table for some unknown reason...
              framAddrTbl.FeatureAddressTableConfigurationAddress = nextAddress;
            }
            // Feature configurations are packed after the Feature Address Table. The Fram table's
            // own configurations then continue from wherever the feature configurations end.
            nextAddress += featureAddrTbl.Size;

            // Example: a Fram table Size of 0x48 and a Feature table Size of 0x30 put the Feature
            // table at 0x6848 and Map Switch at 0x6878.
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Map Switch" ), prevFeatureAddrTbl, featureAddrTbl, "MapSwitchConfigurationAddress", 0xC, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Quick Shifter" ), prevFeatureAddrTbl, featureAddrTbl, "QuickShifterConfigurationAddress", 0x10, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Rev Limiter" ), prevFeatureAddrTbl, featureAddrTbl, "RevLimiterConfigurationAddress", 0x14, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Rev Xtend" ), prevFeatureAddrTbl, featureAddrTbl, "RevXtendConfigurationAddress", 0x18, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Start Fuel" ), prevFeatureAddrTbl, featureAddrTbl, "StartFuelConfigurationAddress", 0x1C, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Accel Pump" ), prevFeatureAddrTbl, featureAddrTbl, "AccelPumpConfigurationAddress", 0x20, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Auto Tune" ), prevFeatureAddrTbl, featureAddrTbl, "AutoTuneConfigurationAddress", 0x24, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Launch Control" ), prevFeatureAddrTbl, featureAddrTbl, "LaunchControlConfigurationAddress", 0x28, nextAddress, modifiedConfigs );
            nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Speed Limiter" ), prevFeatureAddrTbl, featureAddrTbl, "SpeedLimiterConfigurationAddress", 0x2C, nextAddress, modifiedConfigs );

            // The Feature table is added once, if new or different from its previous version,
            // after all of its entries have been set.
            if( !modifiedConfigs.Exists( s => { return s == "Feature Address Table"; } ) )
            {
              if( prevFeatureAddrTbl == null || featureAddrTbl.CompareTo( prevFeatureAddrTbl ) != 0 )
              {
                modifiedConfigs.Add( "Feature Address Table" );
              }
            }
          }
          else
          {
            // Without a Feature table its entry is cleared and no feature configuration is placed.
            // The Fram table's configurations start right after the Fram table.
            framAddrTbl.FeatureAddressTableConfigurationAddress = 0x0;
          }

          // nextAddress carries on from the feature block, so these configurations sit after every
          // feature configuration. Each start must stay at or below 0x7FFF to pass
          // IsValidFRAMAddress.
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "TPS" ), prevFramAddrTbl, framAddrTbl, "TPSConfigurationAddress", 0xC, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Speed Gear" ), prevFramAddrTbl, framAddrTbl, "SpeedGearConfigurationAddress", 0x10, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "J1850" ), prevFramAddrTbl, framAddrTbl, "J1850ConfigurationAddress", 0x14, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Engine Temperature" ), prevFramAddrTbl, framAddrTbl, "EngineTemperatureConfigurationAddress", 0x18, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Pressure" ), prevFramAddrTbl, framAddrTbl, "PressureConfigurationAddress", 0x1C, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "System Voltage" ), prevFramAddrTbl, framAddrTbl, "SystemVoltageConfigurationAddress", 0x20, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Wideband" ), prevFramAddrTbl, framAddrTbl, "WidebandConfigurationAddress", 0x24, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "O2" ), prevFramAddrTbl, framAddrTbl, "O2ConfigurationAddress", 0x28, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Trim Pot" ), prevFramAddrTbl, framAddrTbl, "TrimPotConfigurationAddress", 0x2C, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Pulse Width Tuning" ), prevFramAddrTbl, framAddrTbl, "PulseWidthTuningConfigurationAddress", 0x30, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Network" ), prevFramAddrTbl, framAddrTbl, "NetworkConfigurationAddress", 0x34, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "CAN Receive" ), prevFramAddrTbl, framAddrTbl, "CANReceiveConfigurationAddress", 0x38, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "CAN Transmit" ), prevFramAddrTbl, framAddrTbl, "CANTransmitConfigurationAddress", 0x3C, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Multi Map" ), prevFramAddrTbl, framAddrTbl, "MultiMapConfigurationAddress", 0x40, nextAddress, modifiedConfigs );
          nextAddress = ProcessReaddress( dataFile.GetConfigurationByName( "Global Trim" ), prevFramAddrTbl, framAddrTbl, "GlobalTrimConfigurationAddress", 0x44, nextAddress, modifiedConfigs );

          // This runs last, so the comparison sees every entry rewritten above, including the
          // Feature table's address.
          if( !modifiedConfigs.Exists( s => { return s == "Fram Address Table"; } ) )
          {
            if( prevFramAddrTbl == null || framAddrTbl.CompareTo( prevFramAddrTbl ) != 0 )
            {
              modifiedConfigs.Add( "Fram Address Table" );
            }
          }
        }
        else
        {
          // Without a Fram Address Table, its address is cleared and neither FRAM table is laid
          // out.
          dat.FramAddressTableConfigurationAddress = 0x0;
        }
      }
    }

    /// <summary>
    /// Places config at address within its region and returns the address just past it. An absent
    /// config gets entry 0 and takes no space. Otherwise the entry is rewritten, and config's
    /// DisplayName appended to modifiedConfigs, when there is no previous table or when either the
    /// previous or the current entry differs from address. The name is appended even if it is
    /// already present. Throws when the address table's Size is below addressTableLocation, or when
    /// config's Size is under 4.
    /// </summary>
    private static uint ProcessReaddress( IConfiguration config, IConfiguration prevAddressTable, IConfiguration addressTable, string addressName, int addressTableLocation, uint address, List<string> modifiedConfigs )
    {
      if( config != null )
      {
        // The table's Size must reach addressTableLocation. A table too small for this entry stops
        // the whole readdress with an exception.
        uint addrTabSize = (uint)addressTable.GetValue( "Size" );
        if( addrTabSize >= addressTableLocation )
        {
          bool setAddress = false;
          if( prevAddressTable != null )
          {
            // Checking both tables catches a move in either direction. Example: with address
            // 0x7060, a previous entry of 0x7058 triggers a set; so does a previous entry of
            // 0x7060 with the current entry edited to 0x7058.
            if( ( (uint)prevAddressTable.GetValue( addressName ) != address ) ||
              ( (uint)addressTable.GetValue( addressName ) != address ) )
            {
              setAddress = true;
            }
          }
          else
          {
            // With no previous table, every present configuration is set and listed.
            setAddress = true;
          }

          if( setAddress )
          {
            // The entry and the list are updated before the size check below, so they stay changed
            // if that check throws.
            addressTable.SetValue( addressName, address );
            modifiedConfigs.Add( config.DisplayName );
          }

          uint configSize = (uint)config.GetValue( "Size" );
          // A Size below 4 bytes is rejected, so each placed configuration advances nextAddress by
          // at least 4.
          if( configSize < 4u )
          {
            throw new Exception( $"The size of '{configSize}' specified for configuration '{config.Name}' is invalid." );
          }

          // Example: address 0x7018 with a Size of 0x40 returns 0x7058.
          return address + configSize;
        }
        else
        {
          throw new Exception( $"The address table '{addressTable.Name}' has a size of {addrTabSize}. It must have a size equal or larger than {addressTableLocation}." );
        }
      }
      else
      {
        // Clearing the entry keeps a stale address from a removed configuration out of the table.
        // Its former space goes to the next configuration.
        addressTable.SetValue( addressName, (uint)0 );
        return address;
      }
    }

    /// <summary>
    /// Appends the DisplayName of each configuration in dataFile whose previous counterpart, found
    /// by DisplayName, compares unequal through CompareTo. Without a previous file, every
    /// configuration is listed. A configuration with no counterpart in the previous file is not
    /// listed here; Write treats it as a reason to readdress instead. The list is not cleared
    /// first.
    /// </summary>
    public static void GetModifiedConfigurations( DataFile prevDataFile, DataFile dataFile, List<string> modifiedConfigs )
    {
      foreach( var v in dataFile.Configurations.Values )
      {
        if( prevDataFile != null )
        {
          // A null result means the configuration is new, and nothing is appended for it.
          IConfiguration prevConfig = prevDataFile.GetConfigurationByName( v.DisplayName );
          if( prevConfig != null )
          {
            if( v.CompareTo( prevConfig ) != 0 )
            {
              modifiedConfigs.Add( v.DisplayName );
            }
          }
        }
        else
        {
          // With no previous file, each configuration is appended once, in the enumeration order
          // of Configurations.
          modifiedConfigs.Add( v.DisplayName );
        }
      }
    }

    /// <summary>
    /// Builds the image by serializing each listed configuration and writing it at the address
    /// recorded for it in one of the five address tables. A name is matched to a table entry by
    /// removing its spaces and comparing the result with the property name minus its
    /// ConfigurationAddress suffix; for example, Rev Limiter matches
    /// RevLimiterConfigurationAddress. Tables are searched in a fixed order and the first match
    /// wins. A name with no match writes none of its bytes.
    /// </summary>
    private static MemoryImage GetMemoryImageToWrite( DataFile dataFile, List<string> modifiedConfigs )
    {
      DefaultAddressTable dat = (DefaultAddressTable)dataFile.GetConfigurationByName( "Default Address Table" );
      FramAddressTable framAddress = (FramAddressTable)dataFile.GetConfigurationByName( "Fram Address Table" );
      FeatureAddressTable featureAddress = (FeatureAddressTable)dataFile.GetConfigurationByName( "Feature Address Table" );
      ROFlashAddressTable roFlashAddress = (ROFlashAddressTable)dataFile.GetConfigurationByName( "Read Only Flash Address Table" );
      RWFlashAddressTable rwFlashAddress = (RWFlashAddressTable)dataFile.GetConfigurationByName( "Read Write Flash Address Table" );

      // One image collects all writes for this call; it is returned to Write, which hands it to
      // the device.
      MemoryImage memImage = new MemoryImage();

      foreach( var c in modifiedConfigs )
      {
        IConfiguration config = (IConfiguration)dataFile.GetConfigurationByName( c );
        // Each listed configuration must be a BinaryConfiguration, or the cast throws
        // InvalidCastException. A listed name missing from dataFile gives a null config and fails
        // on this call.
        byte[] cfgByteArray = ( (BinaryConfiguration)config ).SerializeBinary();

        // configAddress keeps its 0 unless a table entry matches.
        uint configAddress = 0;
        bool configFound = false;

        if( dat != null )
        {
          // The Default Address Table holds the addresses of the three lower-level tables. For
          // example, Read Only Flash Address Table becomes ReadOnlyFlashAddressTable and matches
          // ReadOnlyFlashAddressTableConfigurationAddress.
          foreach( string p in dat.GetPropertyNames() )
          {
            if( p.Contains( "ConfigurationAddress" ) )
            {
              string subStr = "ConfigurationAddress";
              if( p.EndsWith( subStr ) )
              {
                // LastIndexOf finds the suffix that EndsWith has just confirmed, so configText is
                // everything before it.
                string configText = p.Substring( 0, p.LastIndexOf( subStr ) );
                // Only spaces are removed, so display names must match the property names exactly
                // apart from spaces, including letter case.
                if( c.Replace( " ", string.Empty ) == configText )
                {
                  configAddress = Convert.ToUInt32( dat.GetValue( p ) );
                  if( p == "FramAddressTableConfigurationAddress" )
                  {
                    // Only the Fram Address Table's address gets bit 31 from this table, marking
                    // it as FRAM in the image. The two flash table addresses are written as
                    // stored.
                    configAddress |= 0x80000000;
                  }
                  configFound = true;
                  break;
                }
              }
            }
          }
        }

        // Each later search runs only when no earlier table matched. A name present in two tables
        // gets the first table's address.
        if( !configFound )
        {
          if( featureAddress != null )
          {
            foreach( string p in featureAddress.GetPropertyNames() )
            {
              if( p.Contains( "ConfigurationAddress" ) )
              {
                string subStr = "ConfigurationAddress";
                if( p.EndsWith( subStr ) )
                {
                  string configText = p.Substring( 0, p.LastIndexOf( subStr ) );
                  if( c.Replace( " ", string.Empty ) == configText )
                  {
                    configAddress = Convert.ToUInt32( featureAddress.GetValue( p ) );
                    // Feature configurations live in FRAM, so bit 31 is set. Example: Map Switch
                    // at 0x6878 is written to 0x80006878.
                    configAddress |= 0x80000000;
                    configFound = true;
                    break;
                  }
                }
              }
            }
          }
        }

        if( !configFound )
        {
          if( framAddress != null )
          {
            foreach( string p in framAddress.GetPropertyNames() )
            {
              if( p.Contains( "ConfigurationAddress" ) )
              {
                string subStr = "ConfigurationAddress";
                if( p.EndsWith( subStr ) )
                {
                  string configText = p.Substring( 0, p.LastIndexOf( subStr ) );
                  if( c.Replace( " ", string.Empty ) == configText )
                  {
                    // The Fram Address Table also lists the Feature Address Table, so that table's
                    // own bytes are placed here, with bit 31 set.
                    configAddress = Convert.ToUInt32( framAddress.GetValue( p ) );
                    configAddress |= 0x80000000;
                    configFound = true;
                    break;
                  }
                }
              }
            }
          }
        }

        if( !configFound )
        {
          if( roFlashAddress != null )
          {
            // The flash tables are searched last, and their addresses are written without bit 31.
            foreach( string p in roFlashAddress.GetPropertyNames() )
            {
              string subStr = "ConfigurationAddress";
              if( p.EndsWith( subStr ) )
              {
                string configText = p.Substring( 0, p.LastIndexOf( subStr ) );
                if( c.Replace( " ", string.Empty ) == configText )
                {
                  configAddress = Convert.ToUInt32( roFlashAddress.GetValue( p ) );
                  configFound = true;
                  break;
                }
              }
            }
          }
        }

        if( !configFound )
        {
          if( rwFlashAddress != null )
          {
            foreach( string p in rwFlashAddress.GetPropertyNames() )
            {
              string subStr = "ConfigurationAddress";
              if( p.EndsWith( subStr ) )
              {
                string configText = p.Substring( 0, p.LastIndexOf( subStr ) );
                if( c.Replace( " ", string.Empty ) == configText )
                {
                  configAddress = Convert.ToUInt32( rwFlashAddress.GetValue( p ) );
                  configFound = true;
                  break;
                }
              }
            }
          }
        }

        // When configFound is false, the configuration's bytes are not written at all.
        if( configFound )
        {
          // Size is read by reflection from the concrete type. When it parses as a uint no larger
          // than the serialized array, only the first Size bytes are written. Example: 0x50
          // serialized bytes with a Size of 0x40 write 0x40 bytes.
          object size = config.GetType().GetProperty( "Size" ).GetValue( config );
          uint s;
          if( size != null && uint.TryParse( size.ToString(), out s ) && s <= cfgByteArray.Length )
          {
            var newArray = new byte[ s ];
            Array.Copy( cfgByteArray, newArray, newArray.Length );
            memImage.Write( configAddress, newArray );
            continue;
          }

          // Reached when Size is missing, does not parse, or exceeds the serialized length; the
          // whole serialized array is written.
          memImage.Write( configAddress, cfgByteArray );
        }

        // Some configurations need extra bytes beyond their own block. Only Rev Xtend has a case.
        switch( c )
        {
          case "Rev Xtend":
            // Get the manufacturing serial number and the feature key from the data file
            var manufacturing = dataFile.GetConfigurationByName( "Manufacturing" );
            // The serial number comes from the Manufacturing configuration, which must exist in
            // dataFile for this case.
            string serialNumber = Convert.ToString( manufacturing.GetValue( "SerialNumber" ) );

            string featureKeyHexStr = Convert.ToString( ( (RevXtend)config ).GetValue( "FeatureKey" ) );
            // The decoded bytes depend on both the serial number and the stored key string. The
            // decoding itself is done in KeyGenerator.
            var newFeatureKeyBytes = PC5.Configs.KeyGenerator.KeyGenerator.DecodeToBytes( serialNumber, featureKeyHexStr ); 
            // Written at the fixed FRAM address 0x7B00 with bit 31 set, independent of where
            // readdressing placed the Rev Xtend block.
            memImage.Write( ( 0x80000000 | 0x7B00 ), newFeatureKeyBytes );
            break;
        }
      }

      // Returns the image with every block written during the loop, for Write to pass to
      // SetupWriteMemory.
      return memImage;
    }

    #endregion
  }
}
