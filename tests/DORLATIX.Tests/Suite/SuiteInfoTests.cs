/*
 * Checks static app state: interop properties raise change events only when their value changes,
 * and a saved-credential sign-in can succeed while its licence step fails, with sign-out clearing
 * both the session and the saved credentials.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORLATIX.Suite;
using DORLATIX.Suite.Shared;
using DORLATIX.Suite.Shared.Properties;
using DORLATIX.Web.Client;
using Xunit;

namespace DORLATIX.Tests.Suite
{
    // Settings is the part's Properties.Settings, not the namespace DORLATIX.Settings.
    using Settings = DORLATIX.Suite.Shared.Properties.Settings;
    public class SuiteInfoTests
    {
        [Fact]
        public void AppInteropRaisesOnlyOnRealChanges()
        {
            var seen = new List<string>();
            // The handlers read the property when raised, so each entry shows the new value.
            AppInterop.TuningLinkEnabledChanged += (s, e) => seen.Add("link " + AppInterop.TuningLinkEnabled);
            AppInterop.AirPumpAutoOnOffChanged += (s, e) => seen.Add("pump " + AppInterop.AirPumpAutoOnOff);

            // Only the first, fourth and fifth sets change a value; the repeated true and the
            // false on an already false pump add nothing.
            AppInterop.TuningLinkEnabled = true;
            AppInterop.TuningLinkEnabled = true;
            AppInterop.AirPumpAutoOnOff = false;
            AppInterop.AirPumpAutoOnOff = true;
            AppInterop.TuningLinkEnabled = false;

            Assert.Equal(new[] { "link True", "pump True", "link False" }, seen);
        }

        [Fact]
        public async Task SignInWithSavedCredentialsRefusesLicencesAndSignOutClears()
        {
            // SuiteInfo's first use upgrades the saved settings; that comes before the credentials.
            Assert.False(SuiteInfo.IsSignedIn());
            Settings.Default.PvOnlineUsername = "driver@example.com";
            Settings.Default.PvOnlinePassword = "secret";

            // Signed in through the stand-in, but the licence download after it is refused.
            Assert.False(await SuiteInfo.PerformSignInAsync(true));
            Assert.True(SuiteInfo.IsSignedIn());
            Assert.Equal("driver@example.com", TunesClient.Username);

            SuiteInfo.SignOut();
            Assert.False(SuiteInfo.IsSignedIn());
            Assert.False(SuiteInfo.HasSavedCredentials());
            // With the credentials cleared there is nothing to sign in with, so this returns
            // false.
            Assert.False(SuiteInfo.SignInWithExistingCredentials());
        }
    }
}
