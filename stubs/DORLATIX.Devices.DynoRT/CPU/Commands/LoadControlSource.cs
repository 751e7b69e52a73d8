// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
namespace DORLATIX.Devices.DynoRT.CPU.Commands
{
    /// <summary>
    /// What the dyno's load control holds to its set points. Sources 0 to 6 are the unit's own;
    /// the other names are the same sources as the code's simulations call them, so LoadManager
    /// handles every source they send: engine speed is RPM, longitudinal acceleration is
    /// acceleration, and a power duty cycle (unitless, as CustomLoadTest keeps it) is the brake
    /// percent that LoadManager clamps to 0..100 (GrossAxleTorque).
    /// </summary>
    public enum LoadControlSource
    {
        Off = 0,
        Speed = 1,
        Torque = 2,
        RPM = 3,
        Acceleration = 4,
        GrossAxleTorque = 5,
        NetAxleTorque = 6,
        EngineSpeed = RPM,
        LongitudinalAcceleration = Acceleration,
        Power = GrossAxleTorque,
    }
}
