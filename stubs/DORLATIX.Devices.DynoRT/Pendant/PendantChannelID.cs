// Stands in for the dyno CPU unit library (DORLATIX.Devices.DynoRT), which cannot be had here.
namespace DORLATIX.Devices.DynoRT.Pendant
{
    /// <summary>
    /// Channel numbers of the pendant's buttons (1 while pressed).
    /// </summary>
    public enum PendantChannelID : uint
    {
        Enter = 0,
        SELECT = 1,
        LEFT = 2,
        RIGHT = 3,
    }
}
