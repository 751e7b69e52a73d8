namespace DORLATIX.Controls.Managers.Grids
{
    /// <summary>
    /// Channel numbers of the data server's (SvrData) channels that a grid axis can take a
    /// load-control set point from.
    /// </summary>
    public enum GridChannels : uint
    {
        /// <summary>Throttle output pressure.</summary>
        AiaOutPrsChan = 1,
        /// <summary>Engine speed.</summary>
        AiaEngSpeed = 2,
        /// <summary>Throttle output position.</summary>
        AiaOutPosChan = 3,
        /// <summary>Torque inputs 1 to 4.</summary>
        AiaInTqChan1 = 4,
        AiaInTqChan2 = 5,
        AiaInTqChan3 = 6,
        AiaInTqChan4 = 7,
        /// <summary>Eddy-current brake output pressures 1 and 2.</summary>
        OutPrs1Chan = 8,
        OutPrs2Chan = 9,
    }
}
