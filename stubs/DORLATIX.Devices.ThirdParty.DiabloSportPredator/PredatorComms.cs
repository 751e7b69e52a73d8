// Stands in for the DiabloSport Predator serial-port unit library (DORLATIX.Devices.ThirdParty.DiabloSportPredator), which cannot be had here.
namespace DORLATIX.Devices.ThirdParty.DiabloSportPredator
{
    /// <summary>
    /// The serial link to Predator units: the port every connection uses.
    /// </summary>
    public static class PredatorComms
    {
        public static string portName;
    }
}
