namespace DORLATIX.Reflash.data
{
    /// <summary>
    /// The identity of the vehicle and ECU a Power Vision is connected to.
    /// </summary>
    public class PVVehicleInfo
    {
        public string Vin { get; set; }
        public string TuneCompat { get; set; }
        public string ChecksumCompat { get; set; }
        public string EcuSN { get; set; }
        public string VehicleModel { get; set; }
        public string ECUModel { get; set; }
        public string PatchNumber { get; set; }
    }
}
