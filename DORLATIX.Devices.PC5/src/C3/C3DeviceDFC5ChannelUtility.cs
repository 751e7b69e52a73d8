/*
 * Classifies C3 DFC5 channel IDs by whether they belong to a cylinder, which cylinder (1 to 4)
 * they belong to, and which fuel sub-kind (duty, pulsewidth or fuel adjust) they carry. It also
 * supplies fixed groups of IDs per cylinder and for vehicle-wide values. getCylinderChannelType
 * builds on getChannelType. isCylinderAssociated accepts the same twelve IDs that
 * getCylinderAssociation maps, so checking it first keeps getCylinderAssociation from throwing.
 * Each group method builds a new array on every call.
 */
using DORLATIX.Devices.PC5.Configs;
using System;
using System.Collections.Generic;
using SystemInfo = DORLATIX.Devices.PC5.Configs.SystemInfo;

namespace DORLATIX.Devices.PC5.C3
{
    public static class C3DeviceDFC5ChannelUtility
    {
        /// <summary>
        /// Collapses the fine type from getChannelType into the broad ChannelType. All three fuel
        /// sub-kinds give Fuel, and NONE gives Disabled. For example,
        /// Cylinder3PrimaryInjectorPulsewidth gives FUEL_PULSEWIDTH, which gives Fuel.
        /// </summary>
        public static ChannelType getCylinderChannelType(C3DeviceDFC5ChannelID id)
        {
            ChannelType type = ChannelType.Disabled;
            switch (getChannelType(id))
            {
                case C3DeviceDFC5ChannelType.FUEL_ADJUST:
                case C3DeviceDFC5ChannelType.FUEL_DUTY:
                case C3DeviceDFC5ChannelType.FUEL_PULSEWIDTH:
                    type = ChannelType.Fuel;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Picks the sub-kind from the channel's role and ignores the cylinder number, so Cylinder1
        /// and Cylinder4 duty IDs both give FUEL_DUTY. Vehicle IDs and any unlisted ID fall through
        /// and return NONE.
        /// </summary>
        public static C3DeviceDFC5ChannelType getChannelType(C3DeviceDFC5ChannelID id)
        {
            C3DeviceDFC5ChannelType type = C3DeviceDFC5ChannelType.NONE;
            switch (id)
            {
                case C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorDuty:
                case C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorDuty:
                case C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorDuty:
                case C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorDuty:
                    type = C3DeviceDFC5ChannelType.FUEL_DUTY;
                    break;
                case C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorPulsewidth:
                case C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorPulsewidth:
                case C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorPulsewidth:
                case C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorPulsewidth:
                    type = C3DeviceDFC5ChannelType.FUEL_PULSEWIDTH;
                    break;
                case C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorFuelAdjust:
                case C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorFuelAdjust:
                case C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorFuelAdjust:
                case C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorFuelAdjust:
                    type = C3DeviceDFC5ChannelType.FUEL_ADJUST;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Must list exactly the twelve IDs handled by getCylinderAssociation. ChannelMapper calls
        /// this first and relies on the second switch not throwing, so the two switches have to
        /// change together.
        /// </summary>
        public static bool isCylinderAssociated(C3DeviceDFC5ChannelID id)
        {
            bool isAssociated = false;
            switch (id)
            {
                case C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorDuty:
                case C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorPulsewidth:
                case C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorFuelAdjust:

                case C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorDuty:
                case C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorPulsewidth:
                case C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorFuelAdjust:

                case C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorDuty:
                case C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorPulsewidth:
                case C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorFuelAdjust:

                case C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorDuty:
                case C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorPulsewidth:
                case C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorFuelAdjust:
                    isAssociated = true;
                    break;
            }
            return isAssociated;
        }

        /// <summary>
        /// The cylinder comes from the number in the ID's name. Duty, pulsewidth and adjust IDs for
        /// the same cylinder all return the same value.
        /// </summary>
        public static ChannelCylinder getCylinderAssociation(C3DeviceDFC5ChannelID id)
        {
            switch (id)
            {
                case C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorDuty:
                case C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorPulsewidth:
                case C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorFuelAdjust:
                    return ChannelCylinder.Cylinder1;

                case C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorDuty:
                case C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorPulsewidth:
                case C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorFuelAdjust:
                    return ChannelCylinder.Cylinder2;

                case C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorDuty:
                case C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorPulsewidth:
                case C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorFuelAdjust:
                    return ChannelCylinder.Cylinder3;

                case C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorDuty:
                case C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorPulsewidth:
                case C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorFuelAdjust:
                    return ChannelCylinder.Cylinder4;
            }

            // Reached for every vehicle ID and any ID not listed above.
            // ChannelMapper.getBaseChannel catches ArgumentException, so there the throw turns
            // into a None result.
            throw new ArgumentException("Not a cylinder applicable channel");
        }

        /// <summary>
        /// Returns a new array of boxed Enum values in the order duty, pulsewidth, fuel adjust. The
        /// three sibling methods below keep the same order for their cylinders.
        /// </summary>
        public static IEnumerable<Enum> getCylinder1PrimaryFuelChannels() => new Enum[]
        {
            C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorDuty,
            C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorPulsewidth,
            C3DeviceDFC5ChannelID.Cylinder1PrimaryInjectorFuelAdjust
        };

        public static IEnumerable<Enum> getCylinder2PrimaryFuelChannels() => new Enum[]
        {
            C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorDuty,
            C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorPulsewidth,
            C3DeviceDFC5ChannelID.Cylinder2PrimaryInjectorFuelAdjust
        };

        public static IEnumerable<Enum> getCylinder3PrimaryFuelChannels() => new Enum[]
        {
            C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorDuty,
            C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorPulsewidth,
            C3DeviceDFC5ChannelID.Cylinder3PrimaryInjectorFuelAdjust
        };

        public static IEnumerable<Enum> getCylinder4PrimaryFuelChannels() => new Enum[]
        {
            C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorDuty,
            C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorPulsewidth,
            C3DeviceDFC5ChannelID.Cylinder4PrimaryInjectorFuelAdjust
        };

        /// <summary>
        /// These are the eight IDs that ChannelMapper.getVehicleChannel maps one-to-one. None of
        /// them is cylinder associated.
        /// </summary>
        public static IEnumerable<Enum> getGeneralVehicleChannels() => new Enum[]
        {
            C3DeviceDFC5ChannelID.EngineRPM,
            C3DeviceDFC5ChannelID.ThrottlePosition,
            C3DeviceDFC5ChannelID.MapPosition,
            C3DeviceDFC5ChannelID.FuelTrim1,
            C3DeviceDFC5ChannelID.FuelTrim2,
            C3DeviceDFC5ChannelID.FuelTrim3,
            C3DeviceDFC5ChannelID.TargetAfr1,
            C3DeviceDFC5ChannelID.TargetAfr2
        };
    }
}
