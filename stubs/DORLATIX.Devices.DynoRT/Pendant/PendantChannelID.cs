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
        /// <summary>The rocker switch positions; like every pendant channel, numbered within 0..9.</summary>
        Pendant_Rocker_08 = 5,
        Pendant_Rocker_09 = 6,
        Pendant_Rocker_10 = 7,
        Pendant_Rocker_11 = 8,
        Pendant_Rocker_12 = 9,
    }
}
