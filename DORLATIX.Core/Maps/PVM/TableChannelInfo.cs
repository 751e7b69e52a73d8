namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// How one table channel stores its values: the kind and the number of decimals.
    /// </summary>
    public struct TableChannelInfo
    {
        public TableChannelType ChannelType;
        public int Precision;
    }
}
