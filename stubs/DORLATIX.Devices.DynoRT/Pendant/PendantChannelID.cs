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
        /// <summary>The rocker switch positions, by their channel numbers.</summary>
        Pendant_Rocker_08 = 8,
        Pendant_Rocker_09 = 9,
        Pendant_Rocker_10 = 10,
        Pendant_Rocker_11 = 11,
        Pendant_Rocker_12 = 12,
    }
}
