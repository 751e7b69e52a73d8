using System;

namespace DORLATIX.Maps.PVM
{
    /// <summary>
    /// A unit's stored map can't be read or written.
    /// </summary>
    public class PVMException : Exception
    {
        public PVMException(string message)
            : base(message)
        {
        }
    }
}
