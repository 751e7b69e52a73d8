using DORLATIX.Channels;

namespace DORLATIX.Files.AxisTemplate
{
    /// <summary>A channel's grid axis template changed: the channel and its new axis values.</summary>
    public class GridAxisChangedArgs
    {
        public GridAxisChangedArgs(ChannelID chanID, float[] values)
        {
            ChanID = chanID;
            Values = values;
        }

        public ChannelID ChanID { get; }

        public float[] Values { get; }
    }
}
