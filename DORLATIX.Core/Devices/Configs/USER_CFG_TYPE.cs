namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// The group a user settings page is shown in.
    /// </summary>
    public enum USER_CFG_TYPE
    {
        USER_CFG_TYPE_INPUT,
        USER_CFG_CONFIGURE,
        CONFIG_INPUTS,
        FEATURE_ENABLES,
        CALIBRATION,
    }
}
