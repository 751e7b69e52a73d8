namespace DORLATIX.Devices.PV3
{
    /// <summary>
    /// A file read from the device (an ECU tune) and the name it carries.
    /// </summary>
    public class Pv3Blob
    {
        public string Filename { get; set; }

        public byte[] Data { get; set; }
    }
}
