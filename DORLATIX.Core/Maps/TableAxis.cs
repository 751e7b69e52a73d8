namespace DORLATIX.Maps
{
    /// <summary>
    /// An axis of a table: its break points and the channel (e.g. RPM, throttle) they are in.
    /// </summary>
    public class TableAxis
    {
        public byte Channel { get; set; }

        public float[] Values { get; set; }

        public TableAxis Clone()
        {
            return new TableAxis { Channel = Channel, Values = (float[])Values?.Clone() };
        }
    }
}
