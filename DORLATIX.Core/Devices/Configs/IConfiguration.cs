namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// One named section of a data file, read and written by value name.
    /// </summary>
    public interface IConfiguration
    {
        string Name { get; }

        string DisplayName { get; }

        string[] GetPropertyNames();

        object GetValue(string name);

        void SetValue(string name, object value);

        int CompareTo(IConfiguration other);
    }
}
