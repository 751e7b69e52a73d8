/*
 * Checks the application host singleton. Each UI test installs a set of test apps with InstallAll,
 * then launches them by name or by command-line argument. It asserts which form comes back,
 * whether that form is reused, and which gates refuse a launch. The gate test flips the static
 * SuiteInfo.LockC3 and SuiteInfo.Expired flags inside try/finally so they are cleared again
 * afterwards. The description test reads plugin info through GetInfo without any UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DORLATIX.Apps;
using DORLATIX.Suite.Shared;
using Xunit;

namespace DORLATIX.Tests.Suite
{
    public class ApplicationsHostTests
    {
        /// <summary>
        /// Read afresh on each use. Each test calls InstallAll before launching, so it does not
        /// rely on apps left by an earlier test.
        /// </summary>
        static ApplicationsHost Host => ApplicationsHost.Instance;

        [Fact]
        public void AppLaunchedByNameIsReusedAndByArgumentOpensAgain()
        {
            Ui.Run(async () =>
            {
                // Installing first is required: an unknown name makes RunApplication throw
                // ArgumentException, as the gate test shows.
                Host.InstallAll(new List<IPowerCoreApp> { new TestApp() });

                Form form = await Host.RunApplication("Test App");
                Assert.IsType<TestAppForm>(form);
                Assert.True(form.Visible);
                // A second launch by the same name must hand back the very same form object, not
                // open another window.
                Assert.Same(form, await Host.RunApplication("Test App"));
                // Closing it first means the argument launch below can only pass by opening a
                // fresh form.
                form.Close();

                // LaunchApplicationByArgument returns no form, so the new window is looked for in
                // Application.OpenForms afterwards.
                Host.LaunchApplicationByArgument("--test-app");
                await Ui.Until(() => Application.OpenForms.OfType<TestAppForm>().Any(), 1);
                // Exactly one: the argument launch opened one form, and the earlier one was
                // closed.
                Assert.Single(Application.OpenForms.OfType<TestAppForm>());
            });
        }

        [Fact]
        public void SingleAppIsNotTakenForAnotherOpenWindow()
        {
            Ui.Run(async () =>
            {
                Host.InstallAll(new List<IPowerCoreApp> { new TestApp() });
                // An unrelated plain Form stays open, so the host must return its own app's form
                // and not whatever window happens to be open.
                new Form().Show();
                Assert.IsType<TestAppForm>(await Host.RunApplication("Test App"));
            });
        }

        [Fact]
        public void GatesRefuseUnknownExpiredLockedTechnicianAndUnlicensedApps()
        {
            Ui.Run(async () =>
            {
                Host.InstallAll(new List<IPowerCoreApp> { new TestApp(), new TechnicianApp(), new LicensedApp() });

                await Assert.ThrowsAsync<ArgumentException>(() => Host.RunApplication("No Such App"));
                // A technician-only app is not offered to a user who is not one.
                Assert.DoesNotContain(Host.AuthorizedPlugins, p => p.Name == "Technician App");
                // Besides being left out of AuthorizedPlugins, the technician app is refused by
                // name, the same way as an unknown app.
                await Assert.ThrowsAsync<ArgumentException>(() => Host.RunApplication("Technician App"));
                // The licence host refuses every licensable app.
                var licence = await Assert.ThrowsAsync<Exception>(() => Host.RunApplication("Licensed App"));
                // The refusal message names the app.
                Assert.Contains("Licensed App", licence.Message);
                // The requirement holds for a fresh LicensedApp instance, not only for the
                // installed one.
                Assert.True(Host.ApplicationRequiresUseLicense(new LicensedApp()));

                SuiteInfo.LockC3 = true;
                // ThrowsAsync<Exception> demands exactly Exception, so the lock refusal must not
                // surface as the ArgumentException an unknown name gets. The finally resets the
                // flag for later code.
                try { Assert.Contains("locked", (await Assert.ThrowsAsync<Exception>(() => Host.RunApplication("C3 Tuning Software"))).Message); }
                finally { SuiteInfo.LockC3 = false; }

                SuiteInfo.Expired = true;
                // The expired flag blocks even the ordinary Test App; it is reset in finally for
                // the same reason.
                try { Assert.Contains("expired", (await Assert.ThrowsAsync<Exception>(() => Host.RunApplication("Test App"))).Message); }
                finally { SuiteInfo.Expired = false; }

                // None of the refused launches may leave a licensed app's form behind.
                Assert.Empty(Application.OpenForms.OfType<LicensedAppForm>());
            });
        }

        [Fact]
        public void AppDescriptionComesFromItsAttributes()
        {
            // Runs outside the UI loop, since only plugin descriptions are read.
            var app = new TestApp();
            PluginInfoCheck(app.GetInfo(), "Test App", "TA", "Test Company", "An app the tests install.");
            // GetInfo() with no argument describes the app itself and carries the app as Instance.
            Assert.Same(app, app.GetInfo().Instance);
            // An app without the attributes gets the placeholders.
            PluginInfoCheck(app.GetInfo(typeof(TestAppForm)), "[Name]", "[Abbr Name]", "[Company]", "[Description]");
        }

        /// <summary>
        /// Compares only the four descriptive fields of a PluginInfo.
        /// </summary>
        static void PluginInfoCheck(DORLATIX.Extensibility.Plugins.PluginInfo info, string name, string abbreviated, string company, string description)
        {
            Assert.Equal(name, info.Name);
            Assert.Equal(abbreviated, info.AbbreviatedName);
            Assert.Equal(company, info.Company);
            Assert.Equal(description, info.Description);
        }
    }
}
