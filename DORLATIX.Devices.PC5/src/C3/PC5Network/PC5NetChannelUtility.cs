/*
 * Static lookup tables over PC5NetChannelID that ChannelMapper uses to take a network channel
 * apart. They tell whether it belongs to a cylinder, and which one. They also give its kind (duty,
 * pulsewidth, fuel adjust, ignition adjust), the Fuel or Ignition ChannelType that kind implies,
 * and whether it is a primary or secondary injector channel. The remaining methods return fixed
 * groups of ids per cylinder and one group of vehicle-wide ids. Every method is a switch or array
 * literal with no shared state, so calls may come in any order.
 */
using DORLATIX.Devices.PC5.Configs;
using System;
using System.Collections.Generic;

namespace DORLATIX.Devices.PC5.C3.PC5Network
{
    /// <summary>
    /// Utility class containing helper methods for converting <see cref="PC5NetChannelID"/>s to various information
    /// </summary>
    public static class PC5NetChannelUtility
    {
        /// <summary>
        /// Gets the <see cref="PC5NetChannelType"/> and converts it to a <see cref="ChannelType"/>
        /// </summary>
        /// <param name="id">The <see cref="PC5NetChannelID"/> to convert</param>
        /// <returns>The channel type</returns>
        public static ChannelType getCylinderChannelType(PC5NetChannelID id)
        {
            // Disabled is the answer when getChannelType finds no kind. Example: EngineRPM gives
            // NONE there and so Disabled here.
            ChannelType retVal = ChannelType.Disabled;
            PC5NetChannelType type = getChannelType(id);
            switch (type)
            {
                // All three injector kinds count as Fuel; only IGNITION_ADJUST counts as Ignition.
                case PC5NetChannelType.FUEL_ADJUST:
                case PC5NetChannelType.FUEL_DUTY:
                case PC5NetChannelType.FUEL_PULSEWIDTH:
                    retVal = ChannelType.Fuel;
                    break;
                case PC5NetChannelType.IGNITION_ADJUST:
                    retVal = ChannelType.Ignition;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Gets the channel type for the given <see cref="PC5NetChannelID"/>
        /// </summary>
        /// <param name="id">The <see cref="PC5NetChannelID"/> to convert</param>
        /// <returns>The <see cref="PC5NetChannelType"/> for the given channel id</returns>
        public static PC5NetChannelType getChannelType(PC5NetChannelID id)
        {
            // NONE is returned for every vehicle-wide id and for any id not listed. Each cylinder
            // has two injector variants for each of the three fuel kinds, but only one ignition
            // adjust id.
            PC5NetChannelType retVal = PC5NetChannelType.NONE;
            switch (id)
            {
                case PC5NetChannelID.Cylinder1PrimaryInjectorDuty:
                case PC5NetChannelID.Cylinder1SecondaryInjectorDuty:
                case PC5NetChannelID.Cylinder2PrimaryInjectorDuty:
                case PC5NetChannelID.Cylinder2SecondaryInjectorDuty:
                case PC5NetChannelID.Cylinder3PrimaryInjectorDuty:
                case PC5NetChannelID.Cylinder3SecondaryInjectorDuty:
                case PC5NetChannelID.Cylinder4PrimaryInjectorDuty:
                case PC5NetChannelID.Cylinder4SecondaryInjectorDuty:
                    // all of these are the duty cycle type
                    retVal = PC5NetChannelType.FUEL_DUTY;
                    break;
                case PC5NetChannelID.Cylinder1PrimaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder1SecondaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder2PrimaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder2SecondaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder3PrimaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder3SecondaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder4PrimaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder4SecondaryInjectorPulsewidth:
                    // all of these are the pulsewidth type
                    retVal = PC5NetChannelType.FUEL_PULSEWIDTH;
                    break;
                case PC5NetChannelID.Cylinder1PrimaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder1SecondaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder2PrimaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder2SecondaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder3PrimaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder3SecondaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder4PrimaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder4SecondaryInjectorFuelAdjust:
                    // all of these are the fuel adjust type
                    retVal = PC5NetChannelType.FUEL_ADJUST;
                    break;
                case PC5NetChannelID.Cylinder1IgnitionAdjust:
                case PC5NetChannelID.Cylinder2IgnitionAdjust:
                case PC5NetChannelID.Cylinder3IgnitionAdjust:
                case PC5NetChannelID.Cylinder4IgnitionAdjust:
                    // all of these are the ignition adjust type
                    retVal = PC5NetChannelType.IGNITION_ADJUST;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Gets the <see cref="PC5NetChannelOrder"/> for the given <see cref="PC5NetChannelID"/>
        /// </summary>
        /// <param name="id">The input PC5NetChannelID</param>
        /// <returns>The associated <see cref="PC5NetChannelOrder"/></returns>
        public static PC5NetChannelOrder getChannelOrder(PC5NetChannelID id)
        {
            // Starts at PRIMARY, so ids in neither list, such as vehicle channels or None, also
            // report PRIMARY. ChannelMapper checks isCylinderAssociated before relying on this
            // result.
            PC5NetChannelOrder retVal = PC5NetChannelOrder.PRIMARY;
            switch (id)
            {
                case PC5NetChannelID.Cylinder1PrimaryInjectorDuty:
                case PC5NetChannelID.Cylinder1PrimaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder1PrimaryInjectorFuelAdjust:
                // Ignition adjust has no secondary variant and counts as PRIMARY.
                // ChannelMapper.getBaseChannel therefore maps it only for device types other than
                // DP4K and DP2K.
                case PC5NetChannelID.Cylinder1IgnitionAdjust:
                case PC5NetChannelID.Cylinder2PrimaryInjectorDuty:
                case PC5NetChannelID.Cylinder2PrimaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder2PrimaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder2IgnitionAdjust:
                case PC5NetChannelID.Cylinder3PrimaryInjectorDuty:
                case PC5NetChannelID.Cylinder3PrimaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder3PrimaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder3IgnitionAdjust:
                case PC5NetChannelID.Cylinder4PrimaryInjectorDuty:
                case PC5NetChannelID.Cylinder4PrimaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder4PrimaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder4IgnitionAdjust:
                    // Translates to PRIMARY
                    retVal = PC5NetChannelOrder.PRIMARY;
                    break;

                // Only the twelve secondary injector ids reach SECONDARY; ChannelMapper uses these
                // for DP4K and DP2K.
                case PC5NetChannelID.Cylinder1SecondaryInjectorDuty:
                case PC5NetChannelID.Cylinder1SecondaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder1SecondaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder2SecondaryInjectorDuty:
                case PC5NetChannelID.Cylinder2SecondaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder2SecondaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder3SecondaryInjectorDuty:
                case PC5NetChannelID.Cylinder3SecondaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder3SecondaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder4SecondaryInjectorDuty:
                case PC5NetChannelID.Cylinder4SecondaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder4SecondaryInjectorFuelAdjust:
                    // translates to SECONDARY
                    retVal = PC5NetChannelOrder.SECONDARY;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Determines if the given <see cref="PC5NetChannelID"/> is associated with a cylinder
        /// </summary>
        /// <param name="id">The input <see cref="PC5NetChannelID"/></param>
        /// <returns>True if it is cylinder associated</returns>
        public static bool isCylinderAssociated(PC5NetChannelID id)
        {
            bool retVal = false;
            // Relies on numeric enum order. Every id whose raw value lies between
            // Cylinder1PrimaryInjectorDuty and Cylinder4IgnitionAdjust, inclusive, counts as a
            // cylinder channel. New cylinder ids must sit inside that range and other ids outside
            // it. The uint casts compare the underlying values directly.
            if ((uint)id >= (uint)PC5NetChannelID.Cylinder1PrimaryInjectorDuty && (uint)id <= (uint)PC5NetChannelID.Cylinder4IgnitionAdjust)
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Gets the <see cref="ChannelCylinder"/> assocation for the given <see cref="PC5NetChannelID"/>
        /// </summary>
        /// <param name="id">The <see cref="PC5NetChannelID"/> to get the cylinder for</param>
        /// <returns>The <see cref="ChannelCylinder"/> associated with the given channel</returns>
        /// <exception cref="System.ArgumentException">The channel is not a cylinder associated channel and throws an ArgumentException</exception>
        public static ChannelCylinder getCylinderAssociation(PC5NetChannelID id)
        {
            // Unlike the other lookups this has no fallback value. An id outside the four cylinder
            // groups throws ArgumentException, which ChannelMapper.getBaseChannel catches and
            // turns into None.
            switch (id)
            {
                case PC5NetChannelID.Cylinder1PrimaryInjectorDuty:
                case PC5NetChannelID.Cylinder1PrimaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder1PrimaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder1SecondaryInjectorDuty:
                case PC5NetChannelID.Cylinder1SecondaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder1SecondaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder1IgnitionAdjust:
                    return ChannelCylinder.Cylinder1;

                case PC5NetChannelID.Cylinder2PrimaryInjectorDuty:
                case PC5NetChannelID.Cylinder2PrimaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder2PrimaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder2SecondaryInjectorDuty:
                case PC5NetChannelID.Cylinder2SecondaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder2SecondaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder2IgnitionAdjust:
                    return ChannelCylinder.Cylinder2;

                case PC5NetChannelID.Cylinder3PrimaryInjectorDuty:
                case PC5NetChannelID.Cylinder3PrimaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder3PrimaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder3SecondaryInjectorDuty:
                case PC5NetChannelID.Cylinder3SecondaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder3SecondaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder3IgnitionAdjust:
                    return ChannelCylinder.Cylinder3;

                case PC5NetChannelID.Cylinder4PrimaryInjectorDuty:
                case PC5NetChannelID.Cylinder4PrimaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder4PrimaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder4SecondaryInjectorDuty:
                case PC5NetChannelID.Cylinder4SecondaryInjectorPulsewidth:
                case PC5NetChannelID.Cylinder4SecondaryInjectorFuelAdjust:
                case PC5NetChannelID.Cylinder4IgnitionAdjust:
                    return ChannelCylinder.Cylinder4;
            }
            // Reached only when no case returned, so a cylinder-range id missing from the lists
            // above also ends here.
            throw new System.ArgumentException("Not a cylinder applicable channel");
        }

        /// <summary>
        /// Each group method builds a new array of boxed enum values on every call, so a caller
        /// changing the returned array does not affect later calls. Fuel groups list duty,
        /// pulsewidth and fuel adjust in that order.
        /// </summary>
        public static IEnumerable<Enum> getCylinder1PrimaryFuelChannels()
        {
            return new Enum[] { PC5NetChannelID.Cylinder1PrimaryInjectorDuty,
                PC5NetChannelID.Cylinder1PrimaryInjectorPulsewidth,
                PC5NetChannelID.Cylinder1PrimaryInjectorFuelAdjust };
        }

        /// <summary>
        /// Secondary fuel groups hold the variants that ChannelMapper picks for DP4K and DP2K
        /// device types.
        /// </summary>
        public static IEnumerable<Enum> getCylinder1SecondaryFuelChannels()
        {
            return new Enum[] { PC5NetChannelID.Cylinder1SecondaryInjectorDuty,
                PC5NetChannelID.Cylinder1SecondaryInjectorPulsewidth,
                PC5NetChannelID.Cylinder1SecondaryInjectorFuelAdjust };
        }

        /// <summary>
        /// Ignition groups hold a single id and exist only as Primary, matching the PRIMARY order
        /// getChannelOrder gives ignition adjust.
        /// </summary>
        public static IEnumerable<Enum> getCylinder1PrimaryIgnitionChannels()
        {
            return new Enum[] {
                PC5NetChannelID.Cylinder1IgnitionAdjust};
        }

        /// <summary>
        /// Cylinders 2 to 4 follow the Cylinder1 pattern with their own ids.
        /// </summary>
        public static IEnumerable<Enum> getCylinder2PrimaryFuelChannels()
        {
            return new Enum[] { PC5NetChannelID.Cylinder2PrimaryInjectorDuty,
                PC5NetChannelID.Cylinder2PrimaryInjectorPulsewidth,
                PC5NetChannelID.Cylinder2PrimaryInjectorFuelAdjust };
        }

        public static IEnumerable<Enum> getCylinder2SecondaryFuelChannels()
        {
            return new Enum[] { PC5NetChannelID.Cylinder2SecondaryInjectorDuty,
                PC5NetChannelID.Cylinder2SecondaryInjectorPulsewidth,
                PC5NetChannelID.Cylinder2SecondaryInjectorFuelAdjust };
        }

        public static IEnumerable<Enum> getCylinder2PrimaryIgnitionChannels()
        {
            return new Enum[] {
                PC5NetChannelID.Cylinder2IgnitionAdjust};
        }

        public static IEnumerable<Enum> getCylinder3PrimaryFuelChannels()
        {
            return new Enum[] { PC5NetChannelID.Cylinder3PrimaryInjectorDuty,
                PC5NetChannelID.Cylinder3PrimaryInjectorPulsewidth,
                PC5NetChannelID.Cylinder3PrimaryInjectorFuelAdjust };
        }

        public static IEnumerable<Enum> getCylinder3SecondaryFuelChannels()
        {
            return new Enum[] { PC5NetChannelID.Cylinder3SecondaryInjectorDuty,
                PC5NetChannelID.Cylinder3SecondaryInjectorPulsewidth,
                PC5NetChannelID.Cylinder3SecondaryInjectorFuelAdjust };
        }

        public static IEnumerable<Enum> getCylinder3PrimaryIgnitionChannels()
        {
            return new Enum[] {
                PC5NetChannelID.Cylinder3IgnitionAdjust};
        }

        public static IEnumerable<Enum> getCylinder4PrimaryFuelChannels()
        {
            return new Enum[] { PC5NetChannelID.Cylinder4PrimaryInjectorDuty,
                PC5NetChannelID.Cylinder4PrimaryInjectorPulsewidth,
                PC5NetChannelID.Cylinder4PrimaryInjectorFuelAdjust };
        }

        public static IEnumerable<Enum> getCylinder4SecondaryFuelChannels()
        {
            return new Enum[] { PC5NetChannelID.Cylinder4SecondaryInjectorDuty,
                PC5NetChannelID.Cylinder4SecondaryInjectorPulsewidth,
                PC5NetChannelID.Cylinder4SecondaryInjectorFuelAdjust };
        }

        public static IEnumerable<Enum> getCylinder4PrimaryIgnitionChannels()
        {
            return new Enum[] {
                PC5NetChannelID.Cylinder4IgnitionAdjust};
        }

        /// <summary>
        /// Ten vehicle-wide ids; each is one that getVehicleChannel and getPC5NetVehicleChannel
        /// translate.
        /// </summary>
        public static IEnumerable<Enum> getGeneralVehicleChannels()
        {
            return new Enum[] { PC5NetChannelID.EngineRPM,
                PC5NetChannelID.ThrottlePosition,
                PC5NetChannelID.DeltaThrottlePosition,
                PC5NetChannelID.ManifoldPressure,
                PC5NetChannelID.Speed,
                PC5NetChannelID.Gear,
                PC5NetChannelID.EngineTemperature,
                PC5NetChannelID.MapPosition,
                PC5NetChannelID.TargetAfr1,
                PC5NetChannelID.TargetAfr2     
            };
        }
    }
}
