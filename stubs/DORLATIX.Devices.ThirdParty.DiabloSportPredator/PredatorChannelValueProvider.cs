// Stands in for the DiabloSport Predator serial-port unit library (DORLATIX.Devices.ThirdParty.DiabloSportPredator), which cannot be had here.
namespace DORLATIX.Devices.ThirdParty.DiabloSportPredator
{
    /// <summary>
    /// The channel source of a connected Predator unit.
    /// </summary>
    public class PredatorChannelValueProvider
    {
        internal PredatorChannelValueProvider()
        {
        }
    }
}
