/*
 * Keeps the set of installed app plugins and opens their main windows. Plugins enter Apps either
 * from a supplied list or from a reflection scan of loaded assemblies. AuthorizedPlugins filters
 * them by technician role and global permission before GetPlugin, RunApplication and
 * LaunchApplicationByArgument see them. RunApplication runs one launch at a time, reuses an open
 * window for single-instance apps, checks licensing, then creates and shows the form and restores
 * its remembered bounds. The closing handlers wired up there write those bounds back into the
 * shared dictionary and forward both closing events to subscribers.
 */
using DORLATIX.Diagnostics;
using DORLATIX.Extensibility.Plugins;
using DORLATIX.Security;
using DORLATIX.Security.Licensing;
using DORLATIX.Security.V2;
using DORLATIX.Suite.Forms;
using DORLATIX.Suite.Shared;
using DORLATIX.Suite.Shared.SharedForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;
using Properties = DORLATIX.Suite.Shared.Properties;

namespace DORLATIX.Apps
{
    public sealed class ApplicationsHost
    {
        /// <summary>
        /// Static one-slot gate, so only one launch runs at a time across the process. A second
        /// launch waits asynchronously until RunApplication's finally block releases the slot,
        /// which keeps two quick requests from both finding no open window and both creating one.
        /// </summary>
        private static SemaphoreSlim RunAppLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Recomputed as a fresh array on every read. A plugin is kept only if it needs no
        /// technician or the user is one, and it needs no global permission or the user holds it.
        /// Every lookup in this class goes through this filter, so a plugin that fails it looks as
        /// if it were not installed.
        /// </summary>
        public IPowerCoreApp[] AuthorizedPlugins
        {
            get
            {
                lock (Apps)
                    return Apps.Where(p => !p.RequiresTechnician || PermissionManager.isTechnicianOrEngineer())
                        .Where(plugin => plugin.RequiresGlobalPermission == Permission.None || PermissionManager.HasGlobalPermission(plugin.RequiresGlobalPermission))
                        .ToArray();
            }
        }

        public bool IsProductionInstance { get; internal set; }


        /// <summary>
        /// Plugin list that AuthorizedPlugins filters; InstallAll(List) replaces it outright, while
        /// the parameterless InstallAll appends to it.
        /// </summary>
        public List<IPowerCoreApp> Apps = new List<IPowerCoreApp>();
        public static ApplicationsHost Instance { get; } = new ApplicationsHost();

        /// <summary>
        /// Remembered window bounds per app, keyed by the form's Text, so forms with the same title
        /// share one entry. RunApplication adds and applies entries, and OnApplicationFormClosing
        /// updates them.
        /// </summary>
        public Dictionary<string, DORLATIX.Utils.AppFormSizeLocation> DctAllAppsFormSizeLocations = new Dictionary<string, DORLATIX.Utils.AppFormSizeLocation>();

        /// <summary>
        /// Event that is raised when the application form is closing.
        /// </summary>
        public event ApplicationFormEventHandler ApplicationFormClosing;

        /// <summary>
        /// Event that is raised when the application form is closed.
        /// </summary>
        public event ApplicationFormEventHandler ApplicationFormClosed;

        /// <summary>
        /// Attempts to find an app form that has already been opened by name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Form GetApplicationForm(string name)
        {
            // Enumerating OpenForms throws InvalidOperationException if a form opens or closes
            // meanwhile. That exception is swallowed and the method falls through to return null,
            // as if no match was found.
            try
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Only forms implementing IApplicationForm are compared, and they are matched
                    // by ApplicationName rather than by type or title.
                    IApplicationForm appForm = form as IApplicationForm;
                    if (appForm != null && appForm.ApplicationName == name)
                        return appForm as Form;
                }
            }
            catch (System.InvalidOperationException)
            {
            }

            return null;
        }

        /// <summary>
        /// Retrieves an IPowerCoreApp implementation, given its name.
        /// </summary>
        /// <param name="applicationName"></param>
        /// <returns></returns>
        public IPowerCoreApp GetPlugin(string applicationName)
        {
            // Because the search runs over AuthorizedPlugins, a name the current user may not use
            // returns null just like an unknown name.
            return AuthorizedPlugins.FirstOrDefault(p => p.Name == applicationName);
        }

        /// <summary>
        /// Returns an open window for the name if one exists. Only when none is found and create is
        /// true does it launch the app, which may still return null or throw as RunApplication
        /// does.
        /// </summary>
        public async Task<Form> GetApplicationForm(string name, bool create)
        {
            Form form = GetApplicationForm(name);
            if (form == null && create)
                return await RunApplication(name);
            else
                return form;
        }

        public async Task<Form> RunApplication(string name)
        {
            // The slot is held for the whole launch, including any sign-in and agreement dialogs
            // awaited for the gated app, so other launches queue behind them.
            await RunAppLock.WaitAsync();
            try
            {
                // The launcher name is handled before the expiry check, so the launcher can still
                // be brought forward on an expired install.
                if (name == "AppLauncher")
                {
                    SuiteInfo.AppLauncher.Activate();
                    return null;
                }

                // Expiry blocks every other app by throwing, which callers such as
                // LaunchApplicationByArgument catch and show.
                if (SuiteInfo.Expired)
                    throw new Exception("This version of Power Core is expired. No apps can be run until updated.");

                bool success = true;
                // This one app name gets extra gates: a lockout flag that throws, and CanRunC3. A
                // false result from CanRunC3 skips everything below and makes the method return
                // null instead of throwing.
                if (name == "C3 Tuning Software")
                {
                    if (SuiteInfo.LockC3)
                    {
                        success = false;
                        throw new Exception("C3 has been locked out of use.");
                    }

                    success = await CanRunC3();
                }

                if (success)
                {
                    IPowerCoreApp plugin = GetPlugin(name);
                    if (plugin != null)
                    {
                        // For single-instance apps, any open form whose type is MainFormType or
                        // derives from it is restored if minimized, activated and returned,
                        // instead of creating a new form.
                        if (plugin.InstanceStyle == ApplicationInstanceStyle.Single)
                            foreach (Form openForm in Application.OpenForms)
                                if (plugin.MainFormType != null && plugin.MainFormType.IsAssignableFrom(openForm.GetType()))
                                {
                                    // If minimized, restore. Bring to the front.
                                    if (openForm.WindowState == FormWindowState.Minimized)
                                    {
                                        openForm.WindowState = FormWindowState.Normal;
                                    }
                                    openForm.Activate();
                                    return openForm;
                                }

                        if (plugin.RequiresTechnician == false || PermissionManager.isTechnicianOrEngineer())
                        {
                            if (plugin.RequiresGlobalPermission == Permission.None ||
                                PermissionManager.HasGlobalPermission(plugin.RequiresGlobalPermission))
                            {
                                // Licensing is checked last; a plugin without licensable features
                                // always passes.
                                if (IsApplicationApprovedForUse(plugin))
                                {
                                    // MainFormType needs a public parameterless constructor. An
                                    // instance that is not a Form leaves appForm null and ends in
                                    // the exception below.
                                    Form appForm = Activator.CreateInstance(plugin.MainFormType) as Form;

                                    if (appForm != null)
                                    {
                                        if (appForm.IsDisposed == false)
                                        {
                                            // Handlers are attached before Show, once per form at
                                            // creation, so the host can save bounds and raise its
                                            // own closing events.
                                            appForm.FormClosing += ApplicationForm_FormClosing;
                                            appForm.FormClosed += ApplicationForm_FormClosed;

                                            // The form is shown first and then moved and resized,
                                            // so the stored bounds override whatever position Show
                                            // chose.
                                            appForm.Show();

                                            // The first launch of a title records an entry built
                                            // from the new form itself; later launches reuse the
                                            // bounds saved at the last close.
                                            if(!DctAllAppsFormSizeLocations.ContainsKey(appForm.Text))
                                            {
                                                var DJFormLocation = new DORLATIX.Utils.AppFormSizeLocation(appForm);
                                                DctAllAppsFormSizeLocations.Add(appForm.Text, DJFormLocation);
                                            }

                                            appForm.Location = DctAllAppsFormSizeLocations[appForm.Text].FormLocation;
                                            appForm.Size = DctAllAppsFormSizeLocations[appForm.Text].FormSize;
                                            appForm.WindowState = DctAllAppsFormSizeLocations[appForm.Text].WindowState;

                                            // A form never reopens minimized, even if that was the
                                            // stored state.
                                            if (appForm.WindowState == FormWindowState.Minimized)
                                                appForm.WindowState = FormWindowState.Normal;

                                            //see if it is on a screen
                                            if (!IsOnScreen(appForm))
                                            {
                                                //move to the middle
                                                if (appForm.Width > Screen.PrimaryScreen.WorkingArea.Width)
                                                {
                                                    appForm.Width = Screen.PrimaryScreen.WorkingArea.Width;
                                                }
                                                if (appForm.Height > Screen.PrimaryScreen.WorkingArea.Height)
                                                {
                                                    appForm.Height = Screen.PrimaryScreen.WorkingArea.Height;
                                                }

                                                // Worked example: on a 1920×1040 working area, an
                                                // 800×600 form goes to x = 960 − 400 = 560 and y =
                                                // 520 − 300 = 220. A 2500-wide form is first clamped
                                                // to 1920, which gives x = 0.
                                                int x = Screen.PrimaryScreen.WorkingArea.Width / 2 - appForm.Width / 2;
                                                int y = Screen.PrimaryScreen.WorkingArea.Height / 2 - appForm.Height / 2;

                                                appForm.Location = new Point(x, y);
                                            }
                                        }

                                        return appForm;
                                    }

                                    throw new Exception("The plugin " + plugin.Name + " does not contain a valid MainFormType of Form.");
                                }

                                // Raised when the license check refuses the plugin.
                                throw new Exception(string.Format(DORLATIX.Localization.Extensions.Localize("TheApplication") + " '{0}'" + DORLATIX.Localization.Extensions.Localize("RequiresLicense"), plugin.Name));
                            }

                            // Raised when the user lacks the plugin's global permission, using the
                            // same license wording as above.
                            throw new Exception(string.Format(DORLATIX.Localization.Extensions.Localize("TheApplication") + " '{0}'" + DORLATIX.Localization.Extensions.Localize("RequiresLicense"), plugin.Name));
                        }

                        // Raised when the plugin requires a technician and the user is not one.
                        throw new Exception("You do not have the required permissions to run this application.");
                    }

                    // Reached when GetPlugin found nothing, which includes plugins filtered out by
                    // AuthorizedPlugins.
                    throw new ArgumentException(string.Format(DORLATIX.Localization.Extensions.Localize("NoAppPlugin") + " '{0}'", name));

                }

                // Reached only when CanRunC3 returned false for the gated app.
                return null;

            }
            finally
            {
                // Released on every exit, including early returns and throws, so a failed launch
                // never blocks later ones.
                RunAppLock.Release();
            }
        }


        /// <summary>
        /// True if the form's rectangle overlaps the working area of any attached screen by at
        /// least one pixel. Taskbar space does not count, because WorkingArea is used.
        /// </summary>
        public static bool IsOnScreen(Form form)
        {
            var formRectangle = new System.Drawing.Rectangle(form.Left, form.Top, form.Width, form.Height);
            return Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(formRectangle));
        }

        void ApplicationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // sender is the closing form, since only forms created in RunApplication subscribe to
            // this handler.
            OnApplicationFormClosed(sender as Form);
        }

        void ApplicationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            OnApplicationFormClosing(sender as Form);
        }

        /// <summary>
        /// Updates only entries that RunApplication already created, so forms opened some other way
        /// are not remembered. A maximized window stores its Maximized state along with its current
        /// bounds.
        /// </summary>
        void OnApplicationFormClosing(Form applicationForm)
        {
            //only save form size and location if it is not minimized otherwise it throws everything off


            if (DctAllAppsFormSizeLocations.ContainsKey(applicationForm.Text))
            {
                if (applicationForm.WindowState != FormWindowState.Minimized)
                {
                    DctAllAppsFormSizeLocations[applicationForm.Text].FormLocation = applicationForm.Location;
                    DctAllAppsFormSizeLocations[applicationForm.Text].FormSize = applicationForm.Size;
                    DctAllAppsFormSizeLocations[applicationForm.Text].WindowState = applicationForm.WindowState;
                }
            }

            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot leave it null.
            ApplicationFormEventHandler handler = this.ApplicationFormClosing;
            if (handler != null)
                handler(this, new ApplicationFormEventArgs(applicationForm));
        }

        void OnApplicationFormClosed(Form applicationForm)
        {
            ApplicationFormEventHandler handler = this.ApplicationFormClosed;
            if (handler != null)
                handler(this, new ApplicationFormEventArgs(applicationForm));
        }

        /// <summary>
        /// Installs the specified plugins.
        /// </summary>
        /// <param name="apps"></param>
        public void InstallAll(List<IPowerCoreApp> apps)
        {
            // Stores the given list itself, not a copy, replacing any plugins found earlier; later
            // changes to that list show up in Apps.
            Apps = apps;
        }


        public void InstallAll()
        {
            // Appends to any existing list, so each call adds another instance of every plugin it
            // finds.
            if (Apps == null)
                Apps = new List<IPowerCoreApp>();

            //legacy method to find all IPowerCoreApps
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Errors for one assembly are swallowed, so the scan moves on to the next
                // assembly.
                try
                {
                    // Substring match on the full name, so any loaded assembly whose name contains
                    // that text is scanned; assemblies not yet loaded are not seen.
                    if (assembly.FullName.Contains("DORLATIX.Apps"))
                    {
                        Type[] types = new Type[0];

                        // If some types fail to load, the exception is caught and types stays
                        // empty, so that whole assembly contributes no plugins.
                        try { types = assembly.GetTypes(); }
                        catch (System.Reflection.ReflectionTypeLoadException rtle)
                        {
                            System.Exception[] loaderExceptions = rtle.LoaderExceptions;
                        }

                        foreach (Type poType in types)
                        {
                            // Only concrete classes implementing IPowerCoreApp qualify. One that
                            // lacks a public parameterless constructor, or throws from it, is
                            // skipped silently.
                            if (poType.IsClass && !poType.IsAbstract &&
                                typeof(IPowerCoreApp).IsAssignableFrom(poType))
                            {
                                try
                                {
                                    Apps.Add(Activator.CreateInstance(poType) as IPowerCoreApp);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }




        /// <summary>
        /// True only for plugins that expose licensable features including one named exactly
        /// "Application Use".
        /// </summary>
        public bool ApplicationRequiresUseLicense(IPowerCoreApp plugin)
        {
            if (plugin is ILicensableFeatures)
            {
                if ((plugin as ILicensableFeatures).LicensedFeatures.Any(f => f.Name == "Application Use"))
                    return true;
            }

            return false;
        }


        /// <summary>
        /// Determines whether or not the given plugin, which is Licensable Feature, has the right license key to be run.
        /// </summary>
        /// <param name="plugin"></param>
        /// <returns></returns>
        public bool IsApplicationApprovedForUse(IPowerCoreApp plugin)
        {
            // Plugins without licensable features always pass; for the others, the license host
            // approves or refuses, looked up by plugin name.
            return plugin is ILicensableFeatures == false ||
                Licenses.Host.IsApplicationApprovedForUse(plugin.Name);
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or observe its errors; launch errors are
        /// caught here and shown in a message box instead. Every authorized plugin whose
        /// LaunchArgument equals the argument is launched in turn, and an empty LaunchArgument
        /// never matches.
        /// </summary>
        public async void LaunchApplicationByArgument(string argument)
        {
            // 1st find the application by Argument
            foreach (var plugin in AuthorizedPlugins)
            {
                if (!string.IsNullOrEmpty(plugin.LaunchArgument) && plugin.LaunchArgument == argument)
                {
                    try
                    {
                        await RunApplication(plugin.Name);
                    }
                    catch (Exception exc)
                    {
                        DORLATIX.Controls.ExceptionMessageBox.Show(DORLATIX.Localization.Extensions.Localize("UnableToRunApp"), DORLATIX.Localization.Extensions.Localize("AppError"), exc);
                    }
                }
            }
        }


        /// <summary>
        /// Returns whether the gated app may open, and sign-in is required for that. The pro
        /// agreement and permissions notice dialogs appear only when no window of the app is
        /// already open. There is no early return, so a failed sign-in still lets those dialogs
        /// appear.
        /// </summary>
        private async Task<bool> CanRunC3()
        {
            bool canRun = true;
            bool alreadyRunning = false;

            IPowerCoreApp c3Plugin = GetPlugin("C3 Tuning Software");
            if (c3Plugin != null)
            {
                // alreadyRunning only suppresses the dialogs below; it neither allows nor refuses
                // the launch by itself.
                if (c3Plugin.InstanceStyle == ApplicationInstanceStyle.Single)
                    foreach (Form openC3Form in Application.OpenForms)
                        if (openC3Form.GetType().IsAssignableFrom(c3Plugin.MainFormType))
                        {
                            alreadyRunning = true;
                        }
            }

            if (SuiteInfo.IsSignedIn() == false)
            {
                try
                {
                    // Makes one sign-in attempt. A failure is logged and shown, and the signed-in
                    // state is checked again below.
                    await SuiteInfo.PerformSignInAsync(true);
                }
                catch (Exception exc)
                {
                    Logger.Error(exc.ToString());
                    DevExpress.XtraEditors.XtraMessageBox.Show(
                        SuiteInfo.AppLauncher.GetForm(),
                        DORLATIX.Localization.Extensions.Localize("An error occured logging into Brirolio.") + "\r\n\r\n" + exc.Message,
                        DORLATIX.Localization.Extensions.Localize("Error"),
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                }
            }

            if (SuiteInfo.IsSignedIn() == false)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    SuiteInfo.AppLauncher.GetForm(),
                    "You must be signed in to to your Brirolio Account to use C3.",
                    DORLATIX.Localization.Extensions.Localize("Warning"));
                canRun = false;
            }

            if (alreadyRunning == false)
            {
                // An OK result increments the shown count and stores the dialog's choice of
                // whether to show the agreement again; any other result refuses the launch.
                if (Properties.Settings.Default.ShowProLicenseAgreement)
                {
                    int timesShown = Properties.Settings.Default.ProLicenseAgreementCount;

                    using (FormProTunerAgreement f = new FormProTunerAgreement())
                    {
                        f.AgreementShownCounter = timesShown;
                        f.ShowTunerAgreement = true;
                        if (f.ShowDialog(SuiteInfo.AppLauncher.GetForm()) == System.Windows.Forms.DialogResult.OK)
                        {
                            Properties.Settings.Default.ProLicenseAgreementCount = timesShown + 1; ;
                            Properties.Settings.Default.ShowProLicenseAgreement = f.ShowTunerAgreement;
                        }
                        else
                            canRun = false;
                    }
                }

                // Whole days until a fixed deadline, truncated toward zero and negative once the
                // deadline has passed, so the remind-me branch keeps firing after it.
                TimeSpan ts = new DateTime(2025, 3, 1) - DateTime.Now;
                int days = ts.Days;
                // Shown while the notice has not been dismissed, or when the reminder is on and at
                // most 7 days remain. Its result updates only settings, never canRun.
                if (Properties.Settings.Default.PermissionsNoticeDontShowAgain == false ||
                    (Properties.Settings.Default.PermissionsNoticeRemindMe == true && days <= 7))
                {
                    using (FormPermissionsNotice f = new FormPermissionsNotice())
                    {
                        f.DontShowAgain = Properties.Settings.Default.PermissionsNoticeDontShowAgain;
                        f.RemindSevenDaysPrior = Properties.Settings.Default.PermissionsNoticeRemindMe;
                        if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            Properties.Settings.Default.PermissionsNoticeDontShowAgain = f.DontShowAgain;
                            Properties.Settings.Default.PermissionsNoticeRemindMe = f.RemindSevenDaysPrior;
                            // Dismissing the notice within the final 7 days also turns the
                            // reminder off, so it will not reappear.
                            if (f.DontShowAgain && days <= 7)
                            {
                                Properties.Settings.Default.PermissionsNoticeRemindMe = false;
                            }
                        }

                    }
                }
            }

            return canRun;
        }
    }
}
