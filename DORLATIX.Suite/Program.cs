using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DORLATIX.Controls.DevX;
using DORLATIX.Devices.PC5;
using DORLATIX.Devices.Providers;
using DORLATIX.Devices.PV12;
using DORLATIX.Devices.PV3;
using DORLATIX.Suite.Shared;

[assembly: InternalsVisibleTo("DORLATIX.Tests")]

namespace DORLATIX.Suite
{
    static class Program
    {
        /// <summary>
        /// Opens the launcher, hands it the command line once it shows, and saves the suite's
        /// settings on exit.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Start();

            using (var launcher = new FormAppLauncher())
            {
                launcher.Shown += (s, e) => { if (args.Length > 0) SuiteInfo.RunCommand(args); };
                Application.Run(launcher);
            }

            SuiteInfo.SaveSettings();
        }

        /// <summary>
        /// Readies the program before its launcher shows: controls behave as in the running
        /// program, not the forms designer, and each device provider of the device libraries the
        /// program ships is made once (a provider registers itself with DeviceService when made).
        /// </summary>
        internal static void Start()
        {
            SuiteInfo.IsDesigner = false;
            ChannelListControl.IsDesignMode = false;
            foreach (Type type in new[] { typeof(PC5Provider), typeof(PV3Provider), typeof(PV12Provider) }.SelectMany(t => t.Assembly.GetTypes()))
                if (!type.IsAbstract && typeof(IDeviceProvider).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                    Activator.CreateInstance(type);
        }
    }
}
