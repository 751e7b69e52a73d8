namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// Thirty-two on/off flags packed into one uint, bit n being flag n.
    /// </summary>
    public class ConfigurationFlagGroupU32 : Configuration
    {
        public ConfigurationFlagGroupU32()
        {
        }

        public ConfigurationFlagGroupU32(uint value)
        {
            Value = value;
        }

        public uint Value { get; set; }

        protected bool GetFlag(int bit)
        {
            return (Value & (uint)(1 << bit)) != 0;
        }

        protected void SetFlag(int bit, bool value)
        {
            Value = value ? (uint)(Value | (uint)(1 << bit)) : (uint)(Value & ~(uint)(1 << bit));
        }
    }
}
