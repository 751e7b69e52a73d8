namespace DORLATIX.Maps.Importers
{
    /// <summary>
    /// What a tune's vehicle has, as learned while its maps are imported and its units read: the
    /// cylinders and gears, and which extra modules and sensors take part.
    /// </summary>
    public class VehicleInformation
    {
        public Cylinder Cylinders { get; set; }

        public Gear Gears { get; set; }

        public bool HasSFM { get; set; }

        public bool HasIM5 { get; set; }

        public bool isIgnitionCapable { get; set; }

        public bool HasPressure { get; set; }
    }
}
