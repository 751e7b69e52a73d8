namespace DORLATIX.Channels
{
    /// <summary>
    /// The kind of data a channel carries. It describes a channel and is not part of its identity.
    /// </summary>
    public enum ChannelTypeID
    {
        All = 0,
        Scalar = 1,
        Range = 2,
        Periodic = 3,
        /// <summary>On or off (0 or 1).</summary>
        Boolean = 4,
        /// <summary>Not stated (e.g. a unit's status and debug values).</summary>
        Unknown = 5,
        /// <summary>An air/fuel ratio.</summary>
        AirFuelRatio = 6,
        /// <summary>A whole number without a unit.</summary>
        IntegerUnitlessValue = 7,
        /// <summary>A variable sensor resistance (VSR) input.</summary>
        VSR = 8,
        /// <summary>Not given (PC5-family channels).</summary>
        None = All, Undefined = All,
        /// <summary>An air/fuel ratio channel of a PC5-family unit.</summary>
        Afr_1 = AirFuelRatio,
        /// <summary>A scaled value shown with two decimals.</summary>
        GeneralScaleTwoDecimal = 9,
        /// <summary>A lambda (air/fuel ratio over stoichiometric).</summary>
        Lambda = 10,
        /// <summary>On/off values and text: they have no meaningful max, min or average.</summary>
        Digital = 11,
        Text = 12,
        /// <summary>GPS altitude and heading, which may read below zero.</summary>
        skyGPSAlt = 13,
        skyGPSHeading = 14,
        /// <summary>Slow-rate scalars stored as float, double or whole number.</summary>
        ScalarSlowFloat = 15,
        ScalarSlowDouble = 16,
        ScalarSlowInt = 17,
        /// <summary>Air/fuel and lambda channels as the graph names them (a second wideband is skyAFR2).</summary>
        eAFR = AirFuelRatio, skyAFR = AirFuelRatio, eLambda = Lambda,
        skyAFR2 = 18,
        /// <summary>A calculated pressure (the throttle load control works on it).</summary>
        CalcDataPressure = 19,
        /// <summary>A calculated speed (the engine speed load control works on it).</summary>
        CalcDataSpeed = 20,
    }
}
