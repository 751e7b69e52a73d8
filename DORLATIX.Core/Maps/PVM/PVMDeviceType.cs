namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// The kinds of unit a tune's map can be written for.
    /// </summary>
    public enum PVMDeviceType
    {
        PVM,
        DYNA_PC5,
        HONDAEU3000,
        SFM,
        IGNITION,
        CMDM,
        PC5_G,
        PC5_P,
        PC5_VS,
        PC5_VSB,
        THREE_PLUS_DASH,
        ThREE_PLUS,
        PV3,
        /// <summary>A carburettor fuel unit (the Lorreria fusion family).</summary>
        Crb,
    }
}
