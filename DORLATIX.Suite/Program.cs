using System;
using System.Windows.Forms;
using DORLATIX.Suite.Shared;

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

            using (var launcher = new FormAppLauncher())
            {
                launcher.Shown += (s, e) => { if (args.Length > 0) SuiteInfo.RunCommand(args); };
                Application.Run(launcher);
            }

            SuiteInfo.SaveSettings();
        }
    }
}
