namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// The engine a map was made for: its output channels, cylinders and gears.
    /// </summary>
    public class PVMSystemInfo
    {
        public byte NumberOfChannels;
        public byte NumberOfCylinders;
        public byte NumberOfGears;
    }
}
