namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// A user settings page: a friendly view of some data file sections that writes itself back.
    /// </summary>
    public interface IUserConfiguration
    {
        string DisplayName { get; }

        void UserConfigToDataFile(DataFile dataFile);
    }
}
