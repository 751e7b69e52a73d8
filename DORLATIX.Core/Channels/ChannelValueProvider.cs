using System;

namespace DORLATIX.Channels
{
    /// <summary>
    /// Something that feeds samples of live channels into the ChannelManager; disposing it stops it.
    /// </summary>
    public abstract class ChannelValueProvider : IDisposable
    {
        private bool disposed;

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            DisposeManaged();
        }

        protected virtual void DisposeManaged()
        {
        }
    }
}
