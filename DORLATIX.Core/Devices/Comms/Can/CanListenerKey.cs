namespace DORLATIX.Devices.Comms.Can
{
    /// <summary>
    /// Accepts the frames whose identifier, in the bits of the mask, equals the key's identifier.
    /// </summary>
    public class CanListenerKey
    {
        public CanListenerKey(int mask, int id)
        {
            Mask = mask;
            ID = id;
        }

        public int Mask { get; }

        public int ID { get; }

        public bool Accepts(Frame frame)
        {
            return (frame.ID & Mask) == (ID & Mask);
        }
    }
}
