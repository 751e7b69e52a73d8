namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// The user's notes stored with one map position.
    /// </summary>
    public class PVMDeviceNotes
    {
        public string Notes;
        public int position;
    }
}
