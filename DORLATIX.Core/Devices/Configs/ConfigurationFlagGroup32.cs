namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// Thirty-two on/off flags packed into one int, bit n being flag n.
    /// </summary>
    public class ConfigurationFlagGroup32 : Configuration
    {
        public ConfigurationFlagGroup32()
        {
        }

        public ConfigurationFlagGroup32(int value)
        {
            Value = value;
        }

        public int Value { get; set; }

        protected bool GetFlag(int bit)
        {
            return (Value & (int)(1 << bit)) != 0;
        }

        protected void SetFlag(int bit, bool value)
        {
            Value = value ? (int)(Value | (int)(1 << bit)) : (int)(Value & ~(int)(1 << bit));
        }
    }
}
