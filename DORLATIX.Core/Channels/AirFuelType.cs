namespace DORLATIX.Channels
{
    /// <summary>
    /// A fuel's air/fuel ratios (gasoline scale): the stoichiometric value and the span an AFR
    /// gauge shows for it.
    /// </summary>
    public class AirFuelType
    {
        public double StoichValue { get; set; }

        public double MinAfr { get; set; }

        public double MaxAfr { get; set; }
    }
}
