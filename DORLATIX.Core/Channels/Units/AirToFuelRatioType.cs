namespace DORLATIX.Channels.Units
{
    /// <summary>
    /// The units of the air/fuel group by their numbers: a ratio (Unit.AFR.AfrGasoline) or lambda (Unit.AFR.Lambda).
    /// </summary>
    public enum AirToFuelRatioType : byte
    {
        eAFR = AirFuelRatio.AFRUnitID.AFR,
        eLambda = 1,
    }
}
