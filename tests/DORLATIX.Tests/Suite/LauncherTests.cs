/*
 * Checks the app launcher form. Once shown, it must register itself as SuiteInfo.AppLauncher and
 * list only the apps the current user may run. It must also pass RunCommand arguments on to the
 * installed apps. It closes only when no SuiteClosing handler cancels, with the close reason
 * handed to the handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DORLATIX.Apps;
using DORLATIX.Suite;
using DORLATIX.Suite.Shared;
using Xunit;

namespace DORLATIX.Tests.Suite
{
    public class LauncherTests
    {
        [Fact]
        public void LauncherListsInstalledAppsAndClosesOnlyWhenClosingSuiteAllows()
        {
            Ui.Run(async () =>
            {
                var app = new TestApp();
                // TechnicianApp is installed but must not appear in the list.
                ApplicationsHost.Instance.InstallAll(new List<IPowerCoreApp> { app, new TechnicianApp() });
                var launcher = new FormAppLauncher();
                launcher.Show();

                Assert.Same(launcher, SuiteInfo.AppLauncher);
                Assert.Equal(typeof(FormAppLauncher).Assembly.GetName().Version, SuiteInfo.SuiteVersion);
                var listed = launcher.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.Text);
                Assert.Equal(new[] { "Test App" }, listed);

                // The command line reaches the apps through RunCommand.
                SuiteInfo.RunCommand("--something");
                // A 100 ms wait gives the command time to reach the app before it is checked.
                await System.Threading.Tasks.Task.Delay(100);
                Assert.Equal(new[] { "--something" }, app.ReceivedArgs);

                // The handler captures cancel, so flipping it later changes the answer for the
                // next close.
                bool cancel = true;
                var reasons = new List<CloseReasons>();
                SuiteInfo.SuiteClosingEventHandler handler = (s, e) => { reasons.Add(e.CloseReason); e.Cancel = cancel; };
                SuiteInfo.SuiteClosing += handler;
                try
                {
                    // A cancelled close returns false and keeps the launcher shown.
                    Assert.False(launcher.Close(this, CloseReasons.UserRequested));
                    Assert.True(launcher.Visible);
                    cancel = false;
                    // Without a cancel, the launcher closes and is disposed.
                    Assert.True(launcher.Close(this, CloseReasons.Restarting));
                    Assert.True(launcher.IsDisposed);
                    Assert.Equal(new[] { CloseReasons.UserRequested, CloseReasons.Restarting }, reasons.ToArray());
                }
                finally
                {
                    SuiteInfo.SuiteClosing -= handler;
                    // Cleared together with the handler so the closing state does not carry into
                    // other tests.
                    SuiteInfo.isClosing = false;
                }
            });
        }
    }
}
