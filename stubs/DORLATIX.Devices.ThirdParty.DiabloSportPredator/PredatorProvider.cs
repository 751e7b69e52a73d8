// Stands in for the DiabloSport Predator serial-port unit library (DORLATIX.Devices.ThirdParty.DiabloSportPredator), which cannot be had here.
namespace DORLATIX.Devices.ThirdParty.DiabloSportPredator
{
    /// <summary>
    /// Finds Predator units; it may look for the port by itself instead of using the one set.
    /// </summary>
    public static class PredatorProvider
    {
        public static bool autoDetectPort;
    }
}
