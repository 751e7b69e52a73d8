using DORLATIX.Design;

namespace DORLATIX.Devices.Configs.Design
{
    /// <summary>
    /// Shows a UInt32 as 0x-prefixed hex and reads hex back.
    /// </summary>
    public class HexTypeConverterU32 : UInt32HexTypeConverter
    {
    }
}
