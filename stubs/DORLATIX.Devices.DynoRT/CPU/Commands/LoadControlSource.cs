// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
namespace DORLATIX.Devices.DynoRT.CPU.Commands
{
    /// <summary>
    /// What the dyno's load control holds to its set points. Sources 0 to 6 are the unit's own;
    /// the other names are the same sources as the code's simulations call them, so LoadManager
    /// handles every source they send: engine speed is RPM, longitudinal acceleration is
    /// acceleration, and a power duty cycle (unitless, as CustomLoadTest keeps it) is the brake
    /// percent that LoadManager clamps to 0..100 (GrossAxleTorque).
    /// Force, braking duty and thermal are further modes the unit can report (the gauge panel
    /// reads them back; LoadManager does not set them). The table grid's test-cell modes are
    /// sent through LoadManager, so each is a source it handles: engine speed is RPM, drag is
    /// torque, and throttle, position and EM outputs are percents (GrossAxleTorque, NetAxleTorque).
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
        Force = 7,
        BrakingDuty = 8,
        Thermal = 9,
        None = Off,
        Engine = RPM,
        Drag = Torque,
        Throttle = GrossAxleTorque,
        Position = GrossAxleTorque,
        EM = NetAxleTorque,
    }
}
