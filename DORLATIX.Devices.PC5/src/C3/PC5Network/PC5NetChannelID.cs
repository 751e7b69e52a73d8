/*
 * Gives PC5 network channels uint codes: engine and sensor readings first, then seven codes per
 * cylinder, then the target air-fuel ratios.
 */
namespace DORLATIX.Devices.PC5.C3.PC5Network
{
    public enum PC5NetChannelID : uint
    {
        /// <summary>
        /// Zero, so an unset field of this type reads as None.
        /// </summary>
        None = 0,
        EngineRPM = 1,
        ThrottlePosition = 2,
        DeltaThrottlePosition = 3,
        ManifoldPressure = 4,
        Speed = 5,
        Gear = 6,
        EngineTemperature = 7,
        MapPosition = 8,
        AirFuel1 = 9,
        AirFuel2 = 10,
        /// <summary>
        /// Each cylinder block runs primary duty, pulsewidth and adjust, then secondary duty,
        /// pulsewidth and adjust, then ignition. Cylinder n starts at 11 + 7(n-1), so cylinder 3
        /// starts at 25.
        /// </summary>
        Cylinder1PrimaryInjectorDuty = 11,
        Cylinder1PrimaryInjectorPulsewidth = 12,
        Cylinder1PrimaryInjectorFuelAdjust = 13,
        Cylinder1SecondaryInjectorDuty = 14,
        Cylinder1SecondaryInjectorPulsewidth = 15,
        Cylinder1SecondaryInjectorFuelAdjust = 16,
        Cylinder1IgnitionAdjust = 17,
        Cylinder2PrimaryInjectorDuty = 18,
        Cylinder2PrimaryInjectorPulsewidth = 19,
        Cylinder2PrimaryInjectorFuelAdjust = 20,
        Cylinder2SecondaryInjectorDuty = 21,
        Cylinder2SecondaryInjectorPulsewidth = 22,
        Cylinder2SecondaryInjectorFuelAdjust = 23,
        Cylinder2IgnitionAdjust = 24,
        Cylinder3PrimaryInjectorDuty = 25,
        Cylinder3PrimaryInjectorPulsewidth = 26,
        Cylinder3PrimaryInjectorFuelAdjust = 27,
        Cylinder3SecondaryInjectorDuty = 28,
        Cylinder3SecondaryInjectorPulsewidth = 29,
        Cylinder3SecondaryInjectorFuelAdjust = 30,
        Cylinder3IgnitionAdjust = 31,
        Cylinder4PrimaryInjectorDuty = 32,
        Cylinder4PrimaryInjectorPulsewidth = 33,
        Cylinder4PrimaryInjectorFuelAdjust = 34,
        Cylinder4SecondaryInjectorDuty = 35,
        Cylinder4SecondaryInjectorPulsewidth = 36,
        Cylinder4SecondaryInjectorFuelAdjust = 37,
        Cylinder4IgnitionAdjust = 38,
        /// <summary>
        /// Follows Cylinder4IgnitionAdjust directly, whereas C3DeviceDFC5ChannelID gives 39 and 40
        /// to FuelTrim1 and FuelTrim2.
        /// </summary>
        TargetAfr1 = 39,
        TargetAfr2 = 40
    }
}
