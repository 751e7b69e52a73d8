namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// Any number of on/off flags packed into 32-bit words: flag n is bit n % 32 of word n / 32.
    /// </summary>
    public class ConfigurationFlagGroupArrayU32 : Configuration
    {
        public ConfigurationFlagGroupArrayU32(int flagCount)
        {
            Values = new uint[(flagCount + 31) / 32];
        }

        public uint[] Values { get; }

        protected bool GetFlag(int index)
        {
            return (Values[index / 32] & (1u << (index % 32))) != 0;
        }

        protected void SetFlag(int index, bool value)
        {
            if (value)
                Values[index / 32] |= 1u << (index % 32);
            else
                Values[index / 32] &= ~(1u << (index % 32));
        }
    }
}
