using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

// Most of the code under test keeps static state (channels, devices, the app host).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DORLATIX.Tests
{
    /// <summary>
    /// Runs test bodies on one UI thread with a Windows Forms message loop, as the program does.
    /// (Mono's Windows Forms serves one such thread per process well, not one after another.)
    /// </summary>
    static class Ui
    {
        static readonly Lazy<SynchronizationContext> Context = new Lazy<SynchronizationContext>(() =>
        {
            SynchronizationContext context = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                context = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(context);
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return context;
        });

        public static void Run(Func<Task> body)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            Context.Value.Post(async _ =>
            {
                try { await body(); }
                catch (Exception ex) { error = ex; }
                finally
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                        form.Dispose();
                    done.Set();
                }
            }, null);
            Assert.True(done.Wait(TimeSpan.FromMinutes(2)), "the UI thread did not finish");
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Waits (without holding the UI thread) until the value is there.</summary>
        public static async Task<T> Until<T>(Func<T> value, int seconds = 10) where T : class
        {
            for (DateTime end = DateTime.UtcNow.AddSeconds(seconds); DateTime.UtcNow < end; await Task.Delay(50))
            {
                T found = value();
                if (found != null)
                    return found;
            }
            throw new TimeoutException("waited in vain");
        }

        public static Task Until(Func<bool> condition, int seconds = 10)
        {
            return Until(() => condition() ? "" : null, seconds);
        }
    }
}
