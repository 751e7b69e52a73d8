namespace DORLATIX.Devices.Comms
{
    /// <summary>
    /// A communication that can be asked to work in a more reliable mode for a while.
    /// </summary>
    public interface IOptionalReliabilityCommunication
    {
        ReliabilityToken EnterReliabilityContext();
    }

    /// <summary>Held while a communication works in its reliable mode.</summary>
    public class ReliabilityToken
    {
    }
}
