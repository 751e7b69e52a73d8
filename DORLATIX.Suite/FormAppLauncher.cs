using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DORLATIX.Apps;
using DORLATIX.Controls;
using DORLATIX.Suite.Shared;

namespace DORLATIX.Suite
{
    /// <summary>
    /// The suite's main window: lists the apps the user may run and launches the chosen one.
    /// </summary>
    public class FormAppLauncher : XtraForm, IAppLauncher, ISuite
    {
        readonly ListView listApps = new ListView();
        readonly ImageList appImages = new ImageList();
        bool closeApproved;

        public FormAppLauncher()
        {
            Text = "DORLATIX";
            ClientSize = new Size(640, 400);
            StartPosition = FormStartPosition.CenterScreen;
            appImages.ImageSize = new Size(48, 48);
            appImages.ColorDepth = ColorDepth.Depth32Bit;
            listApps.Dock = DockStyle.Fill;
            listApps.View = View.LargeIcon;
            listApps.MultiSelect = false;
            listApps.LargeImageList = appImages;
            listApps.ItemActivate += async (s, e) =>
            {
                if (listApps.SelectedItems.Count > 0)
                    await RunApplication(listApps.SelectedItems[0].Text);
            };
            Controls.Add(listApps);

            // Set before the app assemblies are loaded and installed, so both are in place before
            // any app code runs.
            SuiteInfo.SuiteVersion = typeof(FormAppLauncher).Assembly.GetName().Version;
            SuiteInfo.AppLauncher = this;

            // The order matters: assemblies load before InstallAll so their apps are found, and
            // the list is built only after install.
            LoadApplicationAssemblies();
            ApplicationsHost.Instance.InstallAll();
            ShowApplications();
        }

        /// <summary>
        /// Loads every DORLATIX.Apps*.dll beside the program, so InstallAll finds their apps.
        /// </summary>
        static void LoadApplicationAssemblies()
        {
            string dir = Path.GetDirectoryName(typeof(FormAppLauncher).Assembly.Location);
            foreach (string file in Directory.GetFiles(dir, "DORLATIX.Apps*.dll"))
            {
                // A file that fails to load is logged and skipped, so one bad assembly doesn't
                // stop the launcher.
                try { Assembly.LoadFrom(file); }
                catch (Exception ex) { Diagnostics.Logger.Error(ex.ToString()); }
            }
        }

        /// <summary>
        /// Lists the apps the current user may run, by name and image.
        /// </summary>
        public void ShowApplications()
        {
            listApps.Items.Clear();
            // Images are keyed by app name. Both lists are cleared together so a refresh leaves no
            // old keys.
            appImages.Images.Clear();
            foreach (IPowerCoreApp app in ApplicationsHost.Instance.AuthorizedPlugins)
            {
                var item = new ListViewItem(app.Name);
                // An app without an image is listed by name alone.
                if (app.ApplicationImage != null)
                {
                    appImages.Images.Add(app.Name, app.ApplicationImage);
                    item.ImageKey = app.Name;
                }
                listApps.Items.Add(item);
            }
        }

        public async Task RunApplication(string name)
        {
            try
            {
                await ApplicationsHost.Instance.RunApplication(name);
            }
            catch (Exception exc)
            {
                // Errors are shown, not rethrown, because the ItemActivate handler awaiting this
                // is async void.
                ExceptionMessageBox.Show(Localization.Extensions.Localize("UnableToRunApp"), Localization.Extensions.Localize("AppError"), exc);
            }
        }

        public bool Close(object sender, CloseReasons closeReasons)
        {
            // True from ClosingSuite means the close was refused, and the form stays open.
            if (SuiteInfo.ClosingSuite(sender, closeReasons))
                return false;

            // Marks the close as approved, so OnFormClosing doesn't ask ClosingSuite a second
            // time.
            closeApproved = true;
            Close();
            return true;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Any other close, from the window or a Windows shutdown, is put to ClosingSuite here.
            if (!closeApproved)
                e.Cancel = SuiteInfo.ClosingSuite(this, e.CloseReason == CloseReason.WindowsShutDown ? CloseReasons.WindowsShutdown : CloseReasons.UserRequested);
            // isClosing is set only once the close is going ahead.
            if (!e.Cancel)
                SuiteInfo.isClosing = true;
            base.OnFormClosing(e);
        }

        public void LaunchApplicationsByArgument(params string[] args)
        {
            foreach (string arg in args)
                ApplicationsHost.Instance.LaunchApplicationByArgument(arg);
        }

        /// <summary>
        /// Hands the arguments to every app the user may run.
        /// </summary>
        public void ProcessReceivedArgsImmediate(params string[] args)
        {
            foreach (IPowerCoreApp app in ApplicationsHost.Instance.AuthorizedPlugins)
                app.ArgsReceived(args);
        }

        public new void Activate()
        {
            // Restores a minimized window before bringing it to the front.
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            base.Activate();
        }

        public Form GetForm()
        {
            return this;
        }

        /// <summary>
        /// These ISuite members do nothing here. The dialogs return None and the open checks return
        /// false.
        /// </summary>
        public void SetUser(ClaimsPrincipal user) { }
        public void ShowHardwareManager(bool checkForDeviceUpdates) { }
        public DialogResult ShowHardwareManagerModal(Form parent) { return DialogResult.None; }
        public DialogResult ShowDirectConnectBootWaitModal(Form parent) { return DialogResult.None; }
        public bool HardwareManagerOpen() { return false; }
        public bool DirectConnectBootWaitOpen() { return false; }
        public void FixWindow(Form form) { }
        public Task CheckForDefinitionUpdates(Form parentForm = null) { return Task.CompletedTask; }
    }
}
