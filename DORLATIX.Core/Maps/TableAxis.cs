namespace DORLATIX.Maps
{
    /// <summary>
    /// An axis of a table: its break points and the channel (e.g. RPM, throttle) they are in.
    /// </summary>
    public class TableAxis : Axis
    {
        public TableAxis Clone()
        {
            return new TableAxis { Channel = Channel, ChannelID = ChannelID, ValueUnit = ValueUnit, Values = (float[])Values?.Clone() };
        }
    }
}
