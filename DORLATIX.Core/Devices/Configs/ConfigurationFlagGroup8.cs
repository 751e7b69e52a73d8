namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// Eight on/off flags packed into one byte, bit n being flag n.
    /// </summary>
    public class ConfigurationFlagGroup8 : Configuration
    {
        public ConfigurationFlagGroup8()
        {
        }

        public ConfigurationFlagGroup8(byte value)
        {
            Value = value;
        }

        public byte Value { get; set; }

        protected bool GetFlag(int bit)
        {
            return (Value & (byte)(1 << bit)) != 0;
        }

        protected void SetFlag(int bit, bool value)
        {
            Value = value ? (byte)(Value | (byte)(1 << bit)) : (byte)(Value & ~(byte)(1 << bit));
        }
    }
}
