/*
 * Translates between C3 DFC5 channel IDs and the generic DeviceChannelID set, in both directions.
 * A cylinder channel goes through SystemInfo, which ties a cylinder and broad channel type to a
 * hardware channel number. That number (0 to 3) plus the fuel sub-kind then selects an Adjustment,
 * DutyCycleOut or PulseWidthOut ID. Vehicle channels use fixed one-to-one tables, and
 * getVehicleChannel and getC3VehicleChannel are inverses of each other. Inputs that match no
 * switch case give None.
 */
using DORLATIX.Devices.Channels;
using DORLATIX.Devices.PC5.Channels;
using DORLATIX.Devices.PC5.Configs;
using System;

namespace DORLATIX.Devices.PC5.C3.DFC5
{
    public static class ChannelMapper
    {
        /// <summary>
        /// Checks whether the ID is a cylinder channel and, if so, finds its cylinder and the
        /// hardware channel SystemInfo assigns to that cylinder for the broad type. The fine
        /// sub-kind then selects the base ID. For example, if Cylinder2PrimaryInjectorDuty gives
        /// Cylinder2 and Fuel and SystemInfo returns 1, the result is DutyCycleOut1.
        /// </summary>
        public static DeviceChannelID getBaseChannel(ushort DevType, SystemInfo info, C3DeviceDFC5ChannelID id)
        {
            DeviceChannelID baseChannel = DeviceChannelID.None;
            // Any ArgumentException raised inside, such as the one getCylinderAssociation throws,
            // is swallowed, and the method returns None.
            try
            {
                if (C3DeviceDFC5ChannelUtility.isCylinderAssociated(id))
                {
                    //we are a cylinder channel
                    ChannelCylinder associatedCylinder = C3DeviceDFC5ChannelUtility.getCylinderAssociation(id);
                    // The lookup is keyed on the broad type (Fuel), not the sub-kind, so all three
                    // fuel IDs of one cylinder share the same hardware channel.
                    int hwChannel = SystemInfo.GetChannelForCylinderAndType(info, associatedCylinder, C3DeviceDFC5ChannelUtility.getCylinderChannelType(id));
                    // The fine sub-kind picks which of the three base IDs on that hardware channel
                    // is meant.
                    C3DeviceDFC5ChannelType actualType = C3DeviceDFC5ChannelUtility.getChannelType(id);
                    baseChannel = getBaseChannel(hwChannel, actualType);
                }
                else
                {
                    //a vehicle type channel
                    baseChannel = getVehicleChannel(id);
                }
            }
            catch (System.ArgumentException) { }

            return baseChannel;
        }

        /// <summary>
        /// Reverse of getBaseChannel. DeviceChannelStatus decides whether the ID sits on a hardware
        /// channel, and SystemInfo turns that channel number into a cylinder and a broad type.
        /// Those two values, plus the ID's class, pick the C3 ID. For example, if DutyCycleOut1
        /// sits on hardware channel 1 and SystemInfo maps channel 1 to Cylinder2, the result is
        /// Cylinder2PrimaryInjectorDuty.
        /// </summary>
        public static C3DeviceDFC5ChannelID getC3Channel(SystemInfo info, DeviceChannelID id)
        {
            C3DeviceDFC5ChannelID derivedChannel = C3DeviceDFC5ChannelID.None;
            if (DeviceChannelStatus.IsAssociatedToDeviceChannel(id))
            {
                // cylinder channel
                int hwChan = DeviceChannelStatus.GetHWChannelAssociation(id);
                ChannelCylinder cyl = SystemInfo.GetCylinderForHWChannel(info, hwChan);
                DeviceChannelClass channelClass = DeviceChannelStatus.getDeviceChannelClass(id);
                // The broad type matters only for the Adjustment class: an adjustment on a
                // hardware channel not typed Fuel gives None.
                DORLATIX.Devices.PC5.Configs.ChannelType channelType = SystemInfo.GetTypeForHWChannel(info, hwChan);     
                derivedChannel = getC3CylinderChannel(cyl, channelClass, channelType);
            }
            else
            {

                // Vehicle type channel
                derivedChannel = getC3VehicleChannel(id);
            }
            return derivedChannel;
        }


        /// <summary>
        /// Inverse of getVehicleChannel. Any generic ID not listed, including hardware-channel IDs,
        /// gives None.
        /// </summary>
        private static C3DeviceDFC5ChannelID getC3VehicleChannel(DeviceChannelID id)
        {
            C3DeviceDFC5ChannelID channel = C3DeviceDFC5ChannelID.None;
            switch (id)
            {
                case DeviceChannelID.EngineRPM:
                    channel = C3DeviceDFC5ChannelID.EngineRPM;
                    break;
                case DeviceChannelID.TPS:
                    channel = C3DeviceDFC5ChannelID.ThrottlePosition;
                    break;
                case DeviceChannelID.MapPosition:
                    channel = C3DeviceDFC5ChannelID.MapPosition;
                    break;
                case DeviceChannelID.TrimPotPercent0:
                    channel = C3DeviceDFC5ChannelID.FuelTrim1;
                    break;
                case DeviceChannelID.TrimPotPercent1:
                    channel = C3DeviceDFC5ChannelID.FuelTrim2;
                    break;
                case DeviceChannelID.TrimPotPercent2:
                    channel = C3DeviceDFC5ChannelID.FuelTrim3;
                    break;
                case DeviceChannelID.TargetAFR0:
                    channel = C3DeviceDFC5ChannelID.TargetAfr1;
                    break;
                case DeviceChannelID.TargetAFR1:
                    channel = C3DeviceDFC5ChannelID.TargetAfr2;
                    break;
            }
            return channel;
        }

        /// <summary>
        /// An outer switch picks the cylinder and an inner switch picks the class. Duty and
        /// pulse-width classes map whatever the channel type is, while Adjustment maps only when
        /// the type is Fuel. Any other cylinder or class leaves None.
        /// </summary>
        private static C3DeviceDFC5ChannelID getC3CylinderChannel(ChannelCylinder cylinder, DeviceChannelClass channelClass, DORLATIX.Devices.PC5.Configs.ChannelType channelType)
        {
            C3DeviceDFC5ChannelID channel = C3DeviceDFC5ChannelID.None;
            switch (cylinder)
            {
                case ChannelCylinder.Cylinder1:
                    switch (channelClass)
                    {
                        case DeviceChannelClass.DutyCycleOut:
                            channel = C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorDuty;
                            break;
                        case DeviceChannelClass.PulseWidthOut:
                            channel = C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorPulsewidth;
                            break;
                        case DeviceChannelClass.Adjustment:
                            if (channelType == DORLATIX.Devices.PC5.Configs.ChannelType.Fuel)
                                channel = C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorFuelAdjust;
                            break;
                    }
                    break;

                case ChannelCylinder.Cylinder2:
                    switch (channelClass)
                    {
                        case DeviceChannelClass.DutyCycleOut:
                            channel = C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorDuty;
                            break;
                        case DeviceChannelClass.PulseWidthOut:
                            channel = C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorPulsewidth;
                            break;
                        case DeviceChannelClass.Adjustment:
                            if (channelType == DORLATIX.Devices.PC5.Configs.ChannelType.Fuel)
                                channel = C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorFuelAdjust;
                            break;
                    }
                    break;

                case ChannelCylinder.Cylinder3:
                    switch (channelClass)
                    {
                        case DeviceChannelClass.DutyCycleOut:
                            channel = C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorDuty;
                            break;
                        case DeviceChannelClass.PulseWidthOut:
                            channel = C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorPulsewidth;
                            break;
                        case DeviceChannelClass.Adjustment:
                            if (channelType == DORLATIX.Devices.PC5.Configs.ChannelType.Fuel)
                                channel = C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorFuelAdjust;
                            break;
                    }
                    break;

                case ChannelCylinder.Cylinder4:
                    switch (channelClass)
                    {
                        case DeviceChannelClass.DutyCycleOut:
                            channel = C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorDuty;
                            break;
                        case DeviceChannelClass.PulseWidthOut:
                            channel = C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorPulsewidth;
                            break;
                        case DeviceChannelClass.Adjustment:
                            if (channelType == DORLATIX.Devices.PC5.Configs.ChannelType.Fuel)
                                channel = C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorFuelAdjust;
                            break;
                    }
                    break;

            }

            return channel;
        }

        /// <summary>
        /// Only hardware channel numbers 0 to 3 are handled, and any other number, negative or
        /// above 3, gives None. Within a number, each of the three fuel sub-kinds picks its own
        /// base ID, and NONE gives None. For example, 2 with FUEL_ADJUST gives Adjustment2.
        /// </summary>
        public static DeviceChannelID getBaseChannel(int channelNumber, C3DeviceDFC5ChannelType type)
        {
            DeviceChannelID baseChannel = DeviceChannelID.None;

            switch (channelNumber)
            {
                case 0:
                    switch (type)
                    {
                        case C3DeviceDFC5ChannelType.FUEL_ADJUST:
                            baseChannel = DeviceChannelID.Adjustment0;
                            break;
                        case C3DeviceDFC5ChannelType.FUEL_DUTY:
                            baseChannel = DeviceChannelID.DutyCycleOut0;
                            break;
                        case C3DeviceDFC5ChannelType.FUEL_PULSEWIDTH:
                            baseChannel = DeviceChannelID.PulseWidthOut0;
                            break;
                    }
                    break;

                case 1:
                    switch (type)
                    {
                        case C3DeviceDFC5ChannelType.FUEL_ADJUST:
                            baseChannel = DeviceChannelID.Adjustment1;
                            break;
                        case C3DeviceDFC5ChannelType.FUEL_DUTY:
                            baseChannel = DeviceChannelID.DutyCycleOut1;
                            break;
                        case C3DeviceDFC5ChannelType.FUEL_PULSEWIDTH:
                            baseChannel = DeviceChannelID.PulseWidthOut1;
                            break;
                    }
                    break;

                case 2:
                    switch (type)
                    {
                        case C3DeviceDFC5ChannelType.FUEL_ADJUST:
                            baseChannel = DeviceChannelID.Adjustment2;
                            break;
                        case C3DeviceDFC5ChannelType.FUEL_DUTY:
                            baseChannel = DeviceChannelID.DutyCycleOut2;
                            break;
                        case C3DeviceDFC5ChannelType.FUEL_PULSEWIDTH:
                            baseChannel = DeviceChannelID.PulseWidthOut2;
                            break;
                    }
                    break;

                case 3:
                    switch (type)
                    {
                        case C3DeviceDFC5ChannelType.FUEL_ADJUST:
                            baseChannel = DeviceChannelID.Adjustment3;
                            break;
                        case C3DeviceDFC5ChannelType.FUEL_DUTY:
                            baseChannel = DeviceChannelID.DutyCycleOut3;
                            break;
                        case C3DeviceDFC5ChannelType.FUEL_PULSEWIDTH:
                            baseChannel = DeviceChannelID.PulseWidthOut3;
                            break;
                    }
                    break;
            }

            return baseChannel;
        }

        /// <summary>
        /// The C3 names count from 1 and the base names count from 0, so FuelTrim1 gives
        /// TrimPotPercent0 and TargetAfr2 gives TargetAFR1. Cylinder IDs give None here.
        /// </summary>
        public static DeviceChannelID getVehicleChannel(C3DeviceDFC5ChannelID channel)
        {
            DeviceChannelID baseChann = DeviceChannelID.None;
            switch (channel)
            {
                case C3DeviceDFC5ChannelID.EngineRPM:
                    baseChann = DeviceChannelID.EngineRPM;
                    break;
                case C3DeviceDFC5ChannelID.ThrottlePosition:
                    baseChann = DeviceChannelID.TPS;
                    break;
                case C3DeviceDFC5ChannelID.MapPosition:
                    baseChann = DeviceChannelID.MapPosition;
                    break;
                case C3DeviceDFC5ChannelID.FuelTrim1:
                    baseChann = DeviceChannelID.TrimPotPercent0;
                    break;
                case C3DeviceDFC5ChannelID.FuelTrim2:
                    baseChann = DeviceChannelID.TrimPotPercent1;
                    break;
                case C3DeviceDFC5ChannelID.FuelTrim3:
                    baseChann = DeviceChannelID.TrimPotPercent2;
                    break;
                case C3DeviceDFC5ChannelID.TargetAfr1:
                    baseChann = DeviceChannelID.TargetAFR0;
                    break;
                case C3DeviceDFC5ChannelID.TargetAfr2:
                    baseChann = DeviceChannelID.TargetAFR1;
                    break;
            }
            return baseChann;
        }
    }
}
