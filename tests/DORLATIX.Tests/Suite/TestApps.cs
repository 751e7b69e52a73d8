/*
 * Declares three minimal app plug-ins, each with its own form type: one takes a launch argument
 * and keeps the arguments it receives, one requires a technician and one declares a licensed
 * feature.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DORLATIX.Apps;
using DORLATIX.Extensibility.Plugins;
using DORLATIX.Security.Licensing;

namespace DORLATIX.Tests.Suite
{
    /// <summary>Plug-ins as a host's caller hands them in.</summary>
    [PluginName("Test App", "TA")]
    [PluginCompany("Test Company")]
    [PluginDescription("An app the tests install.")]
    public class TestApp : BasePowerCoreApp
    {
        /// <summary>
        /// Null until ArgsReceived stores the host's arguments, so tests can read them.
        /// </summary>
        public string[] ReceivedArgs;
        public override Type MainFormType => typeof(TestAppForm);
        public override string LaunchArgument => "--test-app";
        public override void ArgsReceived(string[] args) { ReceivedArgs = args; }
        /// <summary>
        /// Empty: these apps keep no settings to reset.
        /// </summary>
        public override void ResetSettings() { }
    }

    public class TestAppForm : Form { public TestAppForm() { Text = "Test App Form"; } }

    [PluginName("Technician App")]
    public class TechnicianApp : BasePowerCoreApp
    {
        public override Type MainFormType => typeof(TechnicianAppForm);
        public override bool RequiresTechnician => true;
        public override void ResetSettings() { }
    }

    public class TechnicianAppForm : Form { }

    [PluginName("Licensed App")]
    public class LicensedApp : BasePowerCoreApp, ILicensableFeatures
    {
        public override Type MainFormType => typeof(LicensedAppForm);
        /// <summary>
        /// A new one-element array on each read, naming the single feature.
        /// </summary>
        public IEnumerable<LicensedFeature> LicensedFeatures => new[] { new LicensedFeature { Name = "Application Use" } };
        public override void ResetSettings() { }
    }

    public class LicensedAppForm : Form { }
}
