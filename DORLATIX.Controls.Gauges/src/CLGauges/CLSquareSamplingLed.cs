namespace DORLATIX.Controls.Gauges.CLGauges
{
    // This is a workaround for obsolete behavior of squar sampling LED gauges

    internal class CLSquareSamplingLed : CLSquareLed
    {
        /// <summary>
        /// Adds nothing to CLSquareLed except its own type.
        /// </summary>
        public CLSquareSamplingLed(CLGaugePanel panel)
            : base(panel)
        { }

    }
}
