namespace DORLATIX.Reflash.definition
{
    /// <summary>
    /// What an ECU is: its tune compatibility, the vehicle it sits in and its make and model.
    /// </summary>
    public class EcuID
    {
        public string TuneCompat { get; set; }

        public string VehicleManufacturer { get; set; }

        public string VehicleModel { get; set; }

        public string EcuManufacturer { get; set; }

        public string EcuModel { get; set; }
    }
}
