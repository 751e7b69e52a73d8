namespace DORLATIX.Design
{
    /// <summary>
    /// Shows an Int32 as 0x-prefixed hex and reads hex back.
    /// </summary>
    public class Int32HexTypeConverter : UInt32HexTypeConverter
    {
        public Int32HexTypeConverter()
            : base(true)
        {
        }
    }
}
