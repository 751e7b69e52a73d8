namespace DORLATIX.Devices.PV3
{
    /// <summary>
    /// The vehicle (ECU) the device is paired to; all empty when it is paired to none.
    /// </summary>
    public class PairedVehicle
    {
        public PairedVehicle(PairedInfoStructure info)
        {
            Vin = info.Vin;
            EcuSerialNumber = info.EcuSerialNumber;
            TuneCompat = info.TuneCompat;
            ChecksumCompat = info.ChecksumCompat;
        }

        public string Vin { get; }

        public string EcuSerialNumber { get; }

        public string TuneCompat { get; }

        public string ChecksumCompat { get; }
    }
}
