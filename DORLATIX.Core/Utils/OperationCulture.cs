using System;
using System.Globalization;
using System.Threading;

namespace DORLATIX.Utils
{
    /// <summary>
    /// Runs the current thread under a culture until disposed, then puts the thread's culture
    /// back (for reading and writing files the same way under every locale).
    /// </summary>
    public sealed class OperationCulture : IDisposable
    {
        private readonly CultureInfo previous;

        public OperationCulture(CultureInfo culture)
        {
            previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = culture;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = previous;
        }
    }
}
