/*
 * Translates channel identifiers in both directions between the device's DeviceChannelID space and
 * the PC5 network's PC5NetChannelID space. getNetChannel and getBaseChannel(ushort, SystemInfo,
 * PC5NetChannelID) are the entry points. Each first splits ids into two kinds. Cylinder channels
 * need the SystemInfo configuration to relate a hardware channel number to a cylinder and a Fuel
 * or Ignition type; vehicle-wide channels go through fixed switch tables. The device type decides
 * whether a cylinder fuel channel is the primary or secondary injector variant, with DP4K and DP2K
 * using secondary, and an id the tables do not cover yields None.
 */
using System;
using DORLATIX.Channels;
using DORLATIX.Devices.PC5.Configs;
using DORLATIX.Devices.PC5.Channels;

namespace DORLATIX.Devices.PC5.C3.PC5Network
{
    /// <summary>
    /// Mapper class to translate DeviceChannelIDs to PC5NetChannelIDs
    /// </summary>
    public static class ChannelMapper
    {
        /// <summary>
        /// Maps a PC5 network channel back to the device channel it mirrors for the given device
        /// type. Cylinder ids are resolved through SystemInfo to a device channel number and then,
        /// by net channel type, to an Adjustment, DutyCycleOut or PulseWidthOut channel. Vehicle
        /// ids are mapped only for PC5-associated device types. The result stays None when nothing
        /// matches.
        /// </summary>
        public static DeviceChannelID getBaseChannel(ushort DevType, SystemInfo info, PC5NetChannelID id)
        {
            DeviceChannelID retVal = DeviceChannelID.None;
            // getCylinderAssociation throws ArgumentException for an id it does not list. This
            // catch takes that, and any other ArgumentException raised in the block, and leaves
            // retVal at None.
            try
            {
                if (PC5NetChannelUtility.isCylinderAssociated(id))
                {
                    ChannelCylinder cylinderAssociated = PC5NetChannelUtility.getCylinderAssociation(id);
                    // The number depends on the cylinder and on Fuel or Ignition, derived from the
                    // net channel type. Since getBaseChannel(int, type) maps fuel adjust and
                    // ignition adjust to the same AdjustmentN for a given number, this lookup is
                    // the only step that can send them to different channels.
                    int baseDeviceChannelNumber = SystemInfo.GetChannelForCylinderAndType(info, cylinderAssociated, PC5NetChannelUtility.getCylinderChannelType(id));
                    PC5NetChannelType INType = PC5NetChannelUtility.getChannelType(id);
                    // DP4K and DP2K map only secondary-injector ids; a primary id for these types
                    // leaves the result None. Example: Cylinder2SecondaryInjectorDuty has type
                    // FUEL_DUTY, and if SystemInfo returns channel 1 the result is DutyCycleOut1.
                    if (DevType == (ushort)SourceTypeID.DP4K_DEVICE_TYPE || DevType == (ushort)SourceTypeID.DP2K_DEVICE_TYPE)
                    {
                        // getChannelOrder reports every IgnitionAdjust id as PRIMARY, so for DP4K
                        // and DP2K an ignition adjust id never reaches the mapping below and
                        // returns None.
                        if (PC5NetChannelUtility.getChannelOrder(id) == PC5NetChannelOrder.SECONDARY)
                        {
                            retVal = ChannelMapper.getBaseChannel(baseDeviceChannelNumber, INType);
                        }
                    }
                    else
                    {
                        // Every other device type maps only primary ids, so a secondary id returns
                        // None for them.
                        if (PC5NetChannelUtility.getChannelOrder(id) == PC5NetChannelOrder.PRIMARY)
                        {
                            retVal = ChannelMapper.getBaseChannel(baseDeviceChannelNumber, INType);
                        }
                    }
                }
                else
                {
                    // Vehicle channels are translated only when DevType equals one of the types
                    // from C3Devices.GetAssociatedPC5TypeDevices; the loop stops at the first
                    // match, and with no match the result stays None.
                    foreach (SourceTypeID typ in C3Devices.GetAssociatedPC5TypeDevices())
                    {
                        if (DevType == (ushort)typ)
                        {
                            retVal = ChannelMapper.getVehicleChannel(id);
                            break;
                        }
                    }
                }
            }
            catch (ArgumentException)
            {
            }

            return retVal;
        }

        /// <summary>
        /// Forward direction of getBaseChannel: turns a device channel into its PC5 network
        /// channel. An id tied to a hardware channel is resolved via SystemInfo into a cylinder and
        /// a Fuel/Ignition type. Those are combined with its channel class and passed to
        /// getPC5NetCylinderChannel; any other id goes through the vehicle table.
        /// </summary>
        public static PC5NetChannelID getNetChannel(ushort DevType, SystemInfo info, DeviceChannelID id)
        {
            PC5NetChannelID retVal = PC5NetChannelID.None;
            // is it cylinder associated
            if (DeviceChannelStatus.IsAssociatedToDeviceChannel(id))
            {
                // get the associated cylinder channel
                int assocChannel = DeviceChannelStatus.GetHWChannelAssociation(id);
                // assocChannel is a hardware channel number; SystemInfo gives the cylinder that
                // channel is configured for.
                ChannelCylinder cylinderAssociated = SystemInfo.GetCylinderForHWChannel(info, assocChannel);
                DeviceChannelClass channelClass = DeviceChannelStatus.getDeviceChannelClass(id);
                // The type comes from the hardware channel's configuration, not from the id
                // itself. It decides whether an Adjustment channel becomes a fuel adjust or an
                // ignition adjust id.
                ChannelType channelType = SystemInfo.GetTypeForHWChannel(info, assocChannel);
                retVal = ChannelMapper.getPC5NetCylinderChannel(DevType, cylinderAssociated, channelClass, channelType);
            }
            else
            {
                retVal = getPC5NetVehicleChannel(id);
            }
            return retVal;
        }

        /// <summary>
        /// Fixed table for vehicle-wide channels. It is the exact inverse of getVehicleChannel over
        /// the same twelve pairs, so a change to one must be mirrored in the other. Any unlisted
        /// id, including cylinder channels, returns None.
        /// </summary>
        public static PC5NetChannelID getPC5NetVehicleChannel(DeviceChannelID id)
        {
            PC5NetChannelID retVal = PC5NetChannelID.None;
            switch (id)
            {
                case DeviceChannelID.EngineRPM:
                    retVal = PC5NetChannelID.EngineRPM;
                    break;
                case DeviceChannelID.TPS:
                    retVal = PC5NetChannelID.ThrottlePosition;
                    break;
                case DeviceChannelID.TPSRateOfChange:
                    retVal = PC5NetChannelID.DeltaThrottlePosition;
                    break;
                case DeviceChannelID.Pressure:
                    retVal = PC5NetChannelID.ManifoldPressure;
                    break;
                case DeviceChannelID.Speed:
                    retVal = PC5NetChannelID.Speed;
                    break;
                case DeviceChannelID.GearFiltered:
                    retVal = PC5NetChannelID.Gear;
                    break;
                case DeviceChannelID.EngineTemperature:
                    retVal = PC5NetChannelID.EngineTemperature;
                    break;
                case DeviceChannelID.MapPosition:
                    retVal = PC5NetChannelID.MapPosition;
                    break;
                case DeviceChannelID.WB2AFR0:
                    retVal = PC5NetChannelID.AirFuel1;
                    break;
                case DeviceChannelID.WB2AFR1:
                    retVal = PC5NetChannelID.AirFuel2;
                    break;
                case DeviceChannelID.TargetAFR0:
                    retVal = PC5NetChannelID.TargetAfr1;
                    break;
                case DeviceChannelID.TargetAFR1:
                    retVal = PC5NetChannelID.TargetAfr2;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Picks one per-cylinder PC5 id from the cylinder (1 to 4), the channel class and the
        /// Fuel/Ignition type. DP4K and DP2K get the Secondary injector variant and every other
        /// device type the Primary one. Ignition adjust has one id per cylinder, so device type
        /// does not affect it. Other cylinders, classes other than DutyCycleOut, PulseWidthOut and
        /// Adjustment, or an Adjustment typed neither Fuel nor Ignition return None.
        /// </summary>
        private static PC5NetChannelID getPC5NetCylinderChannel(ushort DevType, ChannelCylinder cylinder, DeviceChannelClass channelClass, ChannelType channelType)
        {
            PC5NetChannelID retVal = PC5NetChannelID.None;
            switch (cylinder)
            {
                // Example: Cylinder1, Adjustment and Fuel on a DP2K give
                // Cylinder1SecondaryInjectorFuelAdjust; the same inputs on any other device type
                // give Cylinder1PrimaryInjectorFuelAdjust.
                case ChannelCylinder.Cylinder1:
                    switch (channelClass)
                    {
                        case DeviceChannelClass.DutyCycleOut:
                            // The same DP4K/DP2K test is repeated in all twelve fuel branches of
                            // this method and once in getBaseChannel. Changing which device types
                            // use secondary injectors means changing every one of them.
                            if (DevType == (ushort)SourceTypeID.DP4K_DEVICE_TYPE || DevType == (ushort)SourceTypeID.DP2K_DEVICE_TYPE)
                            {
                                retVal = PC5NetChannelID.Cylinder1SecondaryInjectorDuty;
                            }
                            else
                            {
                                retVal = PC5NetChannelID.Cylinder1PrimaryInjectorDuty;
                            }
                            break;
                        case DeviceChannelClass.PulseWidthOut:
                            if (DevType == (ushort)SourceTypeID.DP4K_DEVICE_TYPE || DevType == (ushort)SourceTypeID.DP2K_DEVICE_TYPE)
                            {
                                retVal = PC5NetChannelID.Cylinder1SecondaryInjectorPulsewidth;
                            }
                            else
                            {
                                retVal = PC5NetChannelID.Cylinder1PrimaryInjectorPulsewidth;
                            }
                            break;
                        // Only Adjustment is handled in the default branch; any other class leaves
                        // retVal at None.
                        default:
                            if (channelClass == DeviceChannelClass.Adjustment)
                            {
                                if (channelType == ChannelType.Fuel)
                                {
                                    if (DevType == (ushort)SourceTypeID.DP4K_DEVICE_TYPE || DevType == (ushort)SourceTypeID.DP2K_DEVICE_TYPE)
                                    {
                                        retVal = PC5NetChannelID.Cylinder1SecondaryInjectorFuelAdjust;
                                    }
                                    else
                                    {
                                        retVal = PC5NetChannelID.Cylinder1PrimaryInjectorFuelAdjust;
                                    }
                                }
                                else if (channelType == ChannelType.Ignition)
                                {
                                    retVal = PC5NetChannelID.Cylinder1IgnitionAdjust;
                                }
                            }
                            break;
                    }
                    break;
                // Cylinders 2 to 4 repeat the Cylinder1 logic with their own ids, so a new channel
                // class must be added to all four blocks.
                case ChannelCylinder.Cylinder2:
                    switch (channelClass)
                    {
                        case DeviceChannelClass.DutyCycleOut:
                            if (DevType == (ushort)SourceTypeID.DP4K_DEVICE_TYPE || DevType == (ushort)SourceTypeID.DP2K_DEVICE_TYPE)
                            {
                                retVal = PC5NetChannelID.Cylinder2SecondaryInjectorDuty;
                            }
                            else
                            {
                                retVal = PC5NetChannelID.Cylinder2PrimaryInjectorDuty;
                            }
                            break;
                        case DeviceChannelClass.PulseWidthOut:
                            if (DevType == (ushort)SourceTypeID.DP4K_DEVICE_TYPE || DevType == (ushort)SourceTypeID.DP2K_DEVICE_TYPE)
                            {
                                retVal = PC5NetChannelID.Cylinder2SecondaryInjectorPulsewidth;
                            }
                            else
                            {
                                retVal = PC5NetChannelID.Cylinder2PrimaryInjectorPulsewidth;
                            }
                            break;
                        default:
                            if (channelClass == DeviceChannelClass.Adjustment)
                            {
                                if (channelType == ChannelType.Fuel)
                                {
                                    if (DevType == (ushort)SourceTypeID.DP4K_DEVICE_TYPE || DevType == (ushort)SourceTypeID.DP2K_DEVICE_TYPE)
                                    {
                                        retVal = PC5NetChannelID.Cylinder2SecondaryInjectorFuelAdjust;
                                    }
                                    else
                                    {
                                        retVal = PC5NetChannelID.Cylinder2PrimaryInjectorFuelAdjust;
                                    }
                                }
                                else if (channelType == ChannelType.Ignition)
                                {
                                    retVal = PC5NetChannelID.Cylinder2IgnitionAdjust;
                                }
                            }
                            break;
                    }
                    break;
                case ChannelCylinder.Cylinder3:
                    switch (channelClass)
                    {
                        case DeviceChannelClass.DutyCycleOut:
                            if (DevType == (ushort)SourceTypeID.DP4K_DEVICE_TYPE || DevType == (ushort)SourceTypeID.DP2K_DEVICE_TYPE)
                            {
                                retVal = PC5NetChannelID.Cylinder3SecondaryInjectorDuty;
                            }
                            else
                            {
                                retVal = PC5NetChannelID.Cylinder3PrimaryInjectorDuty;
                            }
                            break;
                        case DeviceChannelClass.PulseWidthOut:
                            if (DevType == (ushort)SourceTypeID.DP4K_DEVICE_TYPE || DevType == (ushort)SourceTypeID.DP2K_DEVICE_TYPE)
                            {
                                retVal = PC5NetChannelID.Cylinder3SecondaryInjectorPulsewidth;
                            }
                            else
                            {
                                retVal = PC5NetChannelID.Cylinder3PrimaryInjectorPulsewidth;
                            }
                            break;
                        default:
                            if (channelClass == DeviceChannelClass.Adjustment)
                            {
                                if (channelType == ChannelType.Fuel)
                                {
                                    if (DevType == (ushort)SourceTypeID.DP4K_DEVICE_TYPE || DevType == (ushort)SourceTypeID.DP2K_DEVICE_TYPE)
                                    {
                                        retVal = PC5NetChannelID.Cylinder3SecondaryInjectorFuelAdjust;
                                    }
                                    else
                                    {
                                        retVal = PC5NetChannelID.Cylinder3PrimaryInjectorFuelAdjust;
                                    }
                                }
                                if (channelType == ChannelType.Ignition)
                                {
                                    retVal = PC5NetChannelID.Cylinder3IgnitionAdjust;
                                }
                            }
                            break;
                    }
                    break;
                case ChannelCylinder.Cylinder4:
                    switch (channelClass)
                    {
                        case DeviceChannelClass.DutyCycleOut:
                            if (DevType == (ushort)SourceTypeID.DP4K_DEVICE_TYPE || DevType == (ushort)SourceTypeID.DP2K_DEVICE_TYPE)
                            {
                                retVal = PC5NetChannelID.Cylinder4SecondaryInjectorDuty;
                            }
                            else
                            {
                                retVal = PC5NetChannelID.Cylinder4PrimaryInjectorDuty;
                            }
                            break;
                        case DeviceChannelClass.PulseWidthOut:
                            if (DevType == (ushort)SourceTypeID.DP4K_DEVICE_TYPE || DevType == (ushort)SourceTypeID.DP2K_DEVICE_TYPE)
                            {
                                retVal = PC5NetChannelID.Cylinder4SecondaryInjectorPulsewidth;
                            }
                            else
                            {
                                retVal = PC5NetChannelID.Cylinder4PrimaryInjectorPulsewidth;
                            }
                            break;
                        default:
                            if (channelClass == DeviceChannelClass.Adjustment)
                            {
                                if (channelType == ChannelType.Fuel)
                                {
                                    if (DevType == (ushort)SourceTypeID.DP4K_DEVICE_TYPE || DevType == (ushort)SourceTypeID.DP2K_DEVICE_TYPE)
                                    {
                                        retVal = PC5NetChannelID.Cylinder4SecondaryInjectorFuelAdjust;
                                    }
                                    else
                                    {
                                        retVal = PC5NetChannelID.Cylinder4PrimaryInjectorFuelAdjust;
                                    }
                                }
                                else if (channelType == ChannelType.Ignition)
                                {
                                    retVal = PC5NetChannelID.Cylinder4IgnitionAdjust;
                                }

                            }
                            break;
                    }
                    break;
            }
            // Still None when the cylinder is not one of the four handled cases.
            return retVal;
        }

        /// <summary>
        /// Gets the base <see cref="Channels.DeviceChannelID"/> for the given <see cref="PC5NetChannelType"/> type for the given channel number
        /// </summary>
        /// <param name="channelNumber">The device channel number to get the channel for</param>
        /// <param name="type">The type of <see cref="PC5NetChannelType"/> to get</param>
        /// <returns>The base channel</returns>
        public static DeviceChannelID getBaseChannel(int channelNumber, PC5NetChannelType type)
        {
            // Only channel numbers 0 to 3 are mapped. Any other number, or type NONE, returns
            // None.
            DeviceChannelID retVal = DeviceChannelID.None;
            switch (channelNumber)
            {
                case 0:
                    switch (type)
                    {
                        // Both adjust types give the same Adjustment channel for a given number.
                        // Which adjustment it is rests entirely on the number chosen by the
                        // caller.
                        case PC5NetChannelType.FUEL_ADJUST:
                        case PC5NetChannelType.IGNITION_ADJUST:
                            retVal = DeviceChannelID.Adjustment0;
                            break;
                        case PC5NetChannelType.FUEL_DUTY:
                            retVal = DeviceChannelID.DutyCycleOut0;
                            break;
                        case PC5NetChannelType.FUEL_PULSEWIDTH:
                            retVal = DeviceChannelID.PulseWidthOut0;
                            break;
                    }
                    break;
                case 1:
                    switch (type)
                    {
                        case PC5NetChannelType.FUEL_ADJUST:
                        case PC5NetChannelType.IGNITION_ADJUST:
                            retVal = DeviceChannelID.Adjustment1;
                            break;
                        case PC5NetChannelType.FUEL_DUTY:
                            retVal = DeviceChannelID.DutyCycleOut1;
                            break;
                        case PC5NetChannelType.FUEL_PULSEWIDTH:
                            retVal = DeviceChannelID.PulseWidthOut1;
                            break;
                    }
                    break;
                case 2:
                    switch (type)
                    {
                        case PC5NetChannelType.FUEL_ADJUST:
                        case PC5NetChannelType.IGNITION_ADJUST:
                            retVal = DeviceChannelID.Adjustment2;
                            break;
                        case PC5NetChannelType.FUEL_DUTY:
                            retVal = DeviceChannelID.DutyCycleOut2;
                            break;
                        case PC5NetChannelType.FUEL_PULSEWIDTH:
                            retVal = DeviceChannelID.PulseWidthOut2;
                            break;
                    }
                    break;
                case 3:
                    switch (type)
                    {
                        case PC5NetChannelType.FUEL_ADJUST:
                        case PC5NetChannelType.IGNITION_ADJUST:
                            retVal = DeviceChannelID.Adjustment3;
                            break;
                        case PC5NetChannelType.FUEL_DUTY:
                            retVal = DeviceChannelID.DutyCycleOut3;
                            break;
                        case PC5NetChannelType.FUEL_PULSEWIDTH:
                            retVal = DeviceChannelID.PulseWidthOut3;
                            break;
                    }
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Gets the base channel 
        /// </summary>
        /// <param name="channel">The vehicle channel to translate</param>
        /// <returns>The base channel, or None if the channel has no base channel</returns>
        public static DeviceChannelID getVehicleChannel(PC5NetChannelID channel)
        {
            // Inverse of getPC5NetVehicleChannel. Cylinder ids and None fall through the switch
            // and return None.
            DeviceChannelID retVal = DeviceChannelID.None;
            switch (channel)
            {
                case PC5NetChannelID.DeltaThrottlePosition:
                    retVal = DeviceChannelID.TPSRateOfChange;
                    break;
                case PC5NetChannelID.EngineRPM:
                    retVal = DeviceChannelID.EngineRPM;
                    break;
                case PC5NetChannelID.EngineTemperature:
                    retVal = DeviceChannelID.EngineTemperature;
                    break;
                case PC5NetChannelID.Gear:
                    retVal = DeviceChannelID.GearFiltered;
                    break;
                case PC5NetChannelID.ManifoldPressure:
                    retVal = DeviceChannelID.Pressure;
                    break;
                case PC5NetChannelID.MapPosition:
                    retVal = DeviceChannelID.MapPosition;
                    break;
                case PC5NetChannelID.Speed:
                    retVal = DeviceChannelID.Speed;
                    break;
                case PC5NetChannelID.ThrottlePosition:
                    retVal = DeviceChannelID.TPS;
                    break;
                case PC5NetChannelID.AirFuel1:
                    retVal = DeviceChannelID.WB2AFR0;
                    break;
                case PC5NetChannelID.AirFuel2:
                    retVal = DeviceChannelID.WB2AFR1;
                    break;
                case PC5NetChannelID.TargetAfr1:
                    retVal = DeviceChannelID.TargetAFR0;
                    break;
                case PC5NetChannelID.TargetAfr2:
                    retVal = DeviceChannelID.TargetAFR1;
                    break;
            }
            return retVal;
        }
    }
}
