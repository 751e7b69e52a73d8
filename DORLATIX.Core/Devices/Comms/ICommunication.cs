namespace DORLATIX.Devices.Comms
{
    /// <summary>
    /// A link to devices (a USB interface, a CAN port), named by its path.
    /// </summary>
    public interface ICommunication
    {
        string Path { get; }
    }
}
