/*
 * Holds process-wide state for the suite in one static class: mirrors of user settings, directory
 * roots, build channel and designer flags, sign-in and license download, shutdown notification,
 * and the save path for dyno run logfiles. The static constructor upgrades the persisted settings
 * and copies some of them into static fields, which ClosingSuite writes back before raising
 * SuiteClosing. Sign-in runs through PerformSignInAsync into PerformSignInDoWorkAsync, and a
 * successful sign-in arms a one-shot timer that repeats a forced sign-in when the API token
 * expires. Saving a run starts in SaveRunData on the UI thread, writes the file on a
 * BackgroundWorker, and passes the resulting paths to RunCommand, which hands them to the
 * AppLauncher on the message loop.
 */
using DevExpress.XtraEditors;
using DORLATIX.Channels;
using DORLATIX.Controls;
using DORLATIX.Devices;
using DORLATIX.Devices.Configs;
using DORLATIX.Devices.DynoRT.CPU;
using DORLATIX.Devices.DynoRT.CPU.Configs;
using DORLATIX.Devices.Providers;
using DORLATIX.DevicePortal;
using DORLATIX.Diagnostics;
using DORLATIX.Files.LogFiles;
using DORLATIX.LoadControl;
using DORLATIX.Localization;
using DORLATIX.Security;
using DORLATIX.Utils;
using DORLATIX.Utils.deskmetrics;
using DORLATIX.Web.Client;
using Microsoft.Diagnostics.Runtime;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

namespace DORLATIX.Suite.Shared
{
    /// <summary>
    /// Every member is static, so all callers in the process share one copy of each value, and any
    /// thread that touches a field sees the same state.
    /// </summary>
    public static class SuiteInfo
    {
        /// <summary>
        /// Represents the AppLauncher that will load all of the assemblies and
        /// application integrations.
        /// </summary>
        public static IAppLauncher AppLauncher { get; set; }

        /// <summary>
        /// Represents the build channel that power core will use.  This value
        /// depends on whether we are using a beta or release assembly, and which
        /// build channels are specified by the PermissionManager.
        /// </summary>
        public static SelectedBuildChannel SelectedBuild { get; set; } = SelectedBuildChannel.RELEASE;


        /// <summary>
        /// These four fields are filled from settings of the same name in the static constructor
        /// and copied back in ClosingSuite. Changes made in between live only in memory until that
        /// copy runs and the settings are saved.
        /// </summary>
        public static bool DoNotAskForPvogLogSwlWhenEmpty;
        public static bool ApplySamePvogLogSwlWhenEmpty;
        public static int FakeSwlToApplyPvogLogs;
        public static bool SelectSwl;

        public static Version SuiteVersion { get; set; }
        public static Bitmap SuiteIcon { get; set; }
        public static Bitmap Checkmark { get; set; }
        public static Bitmap FailImage { get; set; }

        /// <summary>
        /// Each PerformSignInAsync call sets this flag and PerformSignInDoWorkAsync reads it later,
        /// so the most recent caller's value is the one used.
        /// </summary>
        static bool automaticSignIn = false;
        /// <summary>
        /// Holds the sign-in work while a PerformSignInAsync call is awaiting it. A caller that
        /// arrives while it is non-null reuses the instance instead of creating a new one.
        /// </summary>
        static AutoResetTask SignInTask = null;
        /// <summary>
        /// Created on the first successful sign-in and reused afterwards. It is only stopped in
        /// SignOut, never disposed.
        /// </summary>
        static System.Timers.Timer SignInTimer = null;


        /// <summary>
        /// Read by RunCommand on the message loop thread. The volatile modifier makes a write from
        /// another thread visible there without further locking.
        /// </summary>
        public static volatile bool isClosing = false;

        public static bool Expired = false;
        public static bool LockC3 = false;

        /// <summary>
        /// Reports the version of the assembly that contains SuiteInfo, which may differ from the
        /// executable's version, as four dotted numbers.
        /// </summary>
        public static string GetSoftwareVersion()
        {
            Version v = new System.Reflection.AssemblyName(System.Reflection.Assembly.GetExecutingAssembly().FullName).Version;
            return String.Format("{0}.{1}.", v.Major,v.Minor) + String.Format("{0}.{1}", v.Build, v.Revision);
        }

        static string _prevVersion;
        /// <summary>
        /// Assigning a value also compares it with SuiteVersion, so SuiteVersion must be set before
        /// this setter runs.
        /// </summary>
        public static string PreviousVersion {
            get {return _prevVersion;}
            set {
                _prevVersion = value;
               
                string m_version = SuiteVersion.ToString();

                if (String.IsNullOrWhiteSpace(_prevVersion) || _prevVersion != m_version)
                {
                    Properties.Settings.Default.ShowProLicenseAgreement = true;
                    Properties.Settings.Default.ProLicenseAgreementCount = 0;
                }
            }
        }

        /// <summary>
        /// Runs once, before the first access to any SuiteInfo member, so every field below already
        /// holds its persisted value when other code reads it.
        /// </summary>
        static SuiteInfo()
        {

            try
            {
                // Standard ApplicationSettingsBase pattern: after an install that starts with
                // fresh settings, Upgrade pulls in the values from the previous version. Clearing
                // the flag and saving keeps the upgrade from repeating on the next start.
                if (Properties.Settings.Default.RequiresUpgrade)
                {
                       Properties.Settings.Default.Upgrade();
                       Properties.Settings.Default.RequiresUpgrade = false;
                       Properties.Settings.Default.Save();
                }

                //**Please note, if you add a new setting here, :////*MAKE SURE YOU ADD IT TO THE 
                //SAVE SETTINGS SECTION USING THE SAME PROPERTY NAME! You've been warned!*////.
                DoNotAskForPvogLogSwlWhenEmpty = Properties.Settings.Default.DoNotAskForPvogLogSwlWhenEmpty;
                ApplySamePvogLogSwlWhenEmpty = Properties.Settings.Default.ApplySamePvogLogSwlWhenEmpty;
                FakeSwlToApplyPvogLogs = Properties.Settings.Default.FakeSwlToApplyPvogLogs;
                SelectSwl = Properties.Settings.Default.SelectSwl;


                // Gives PermissionManager the expiration warning items saved last session.
                // ClosingSuite reads them back with GetWarningItems and stores them again.
                DORLATIX.Security.PermissionManager.SetWarningItems(Properties.Settings.Default.ExpWarningItems);
            }
            catch (Exception ex)
            {
                // If any setting fails to load, the error is logged and the fields not yet
                // assigned keep their defaults of false or 0.
                DORLATIX.Diagnostics.Logger.Error(ex.Message, DORLATIX.Diagnostics.Logger.GetString(ex));
            }

            // Placed outside the try so the logfile hook is attached even when loading the
            // settings threw.
            BaseLogfile.BeforeSave += BaseLogfile_BeforeSave;

        }


        /// <summary>
        /// Writes Properties.Settings.Default to disk. ClosingSuite and the PreviousVersion setter
        /// only assign setting values, so their changes are kept only once Save runs.
        /// </summary>
        public static void SaveSettings()
        {
            Properties.Settings.Default.Save();
        }

        #region User settings

        /// <summary>
        /// Whether or not unauthenticated users should be automatically signed in with the
        /// saved credentials.
        /// </summary>
        public static bool AutoSignIn { get { return Properties.Settings.Default.AutoSignIn; } }

        public static string ChannelSelectionDictionaryJson { get; set; }

        public static StringCollection UserChannels { get; set; }

        static bool c3BackupDisabled = false;
        public static bool C3BackupsDisabled { get { return c3BackupDisabled; } set { c3BackupDisabled = value; } }

        public static bool ShowStkChooser { get; set; }
        public static char CSVDelimeter { get; set; }

        static string TemplateRootDirectory;
        /// <summary>
        /// Lazily falls back to a GaugeTemplates folder under the user's Personal (Documents)
        /// folder and caches it, so later calls return the same path until
        /// SetTemplatesRootDirectory changes it.
        /// </summary>
        public static string GetTemplatesRootDirectory()
        {
            string root = TemplateRootDirectory;

            // IsNullOrWhiteSpace alone already covers null, empty and whitespace-only roots; each
            // of them gets the default.
            if (String.IsNullOrEmpty(root) || String.IsNullOrWhiteSpace(root))
            {
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "GaugeTemplates");
                TemplateRootDirectory = root;
            }

            return root;
        }
        /// <summary>
        /// Raises GaugeTemplateRootChanged only when the value differs by ordinal string
        /// comparison. Setting the same path twice raises the event once.
        /// </summary>
        public static void SetTemplatesRootDirectory(string root)
        {

            if (TemplateRootDirectory != root)
            {
                TemplateRootDirectory = root; OnGaugeTemplateRootChanged();
            }
        }
        public static event EventHandler GaugeTemplateRootChanged;
        /// <summary>
        /// The AppLauncher is passed as sender, so handlers see null if no launcher has been
        /// assigned yet.
        /// </summary>
        internal static void OnGaugeTemplateRootChanged()
        {
            if (GaugeTemplateRootChanged != null)
            {
                GaugeTemplateRootChanged(AppLauncher, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns null when the vendor key under HKEY_CLASSES_ROOT is missing or when reading it
        /// throws. The executable's folder is used only when the key exists but has no value for
        /// this version.
        /// </summary>
        public static string GetInstallDirectory()
        {
            string dir = null;
            try
            {
                using (var key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"Software\Brirolio Research"))
                {

                    if (key != null)
                    {
                        string name = string.Format("InstallPath_{0}", SuiteVersion);
                        object value = key.GetValue(name);

                        if (value != null)
                        {
                            dir = value.ToString();
                        }
                        else
                        {
                            dir = Path.GetDirectoryName(Application.ExecutablePath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Error getting install directory registry key.");
            }

            return dir;          
        }

        public static string GetAppDataDirectory()
        {
            string dir;
            // For the PerUserRoamingAndLocal level, the user config file sits in a version folder
            // below an application folder and a company folder inside the local application data
            // folder. Its Directory is therefore that version folder.
            DirectoryInfo configDir = new FileInfo(System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath).Directory;

            // Three Parent steps climb to the local application data root, where the vendor folder
            // is looked up by exact name. Any missing parent or missing folder gives null.
            var derp = configDir.Parent?.Parent?.Parent?.GetDirectories().FirstOrDefault((di) => di.Name == "Brirolio Research Inc");
            configDir = derp;

            if (configDir != null)
            {
                dir = configDir.FullName;
            }
            else
            {

                // Used when the folder was not found beside the config path. It builds the same
                // folder name directly under %localappdata%, whether or not it exists.
                dir = Path.Combine(Environment.ExpandEnvironmentVariables("%localappdata%"), "Brirolio Research Inc");
            }

            return dir;
        }


        /// <summary>
        /// Returns the folder of the executing assembly as a local file system path.
        /// </summary>
        public static string GetAppPath()
        {
            string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;

            // CodeBase is a file URI. GetDirectoryName strips the file name, and wrapping the
            // result in a Uri converts it back to a plain local path.
            return new Uri(Path.GetDirectoryName(codeBase)).LocalPath;
        }

        #endregion

        #region Other premium customization stuff

        /// <summary>
        /// Starts as true until a caller assigns IsDesigner.
        /// </summary>
        static bool _IsDesigner = true;
        //This variable is ONLY used for premium functionality. The base download of Power Core does not track the intended C3 backup directory.
        static string BackupRootDirectory;
        /// <summary>
        /// Supplies a backup folder under the user's Personal folder when the stored root is an
        /// empty string, and caches that default.
        /// </summary>
        public static string GetBackupRootDirectory()
        {
            string root = BackupRootDirectory;

            if (root == "")
            {
                root = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PowerCoreBackups";             
                BackupRootDirectory = root;
            }

            return root;
        }
        public static void SetBackupRootDirectory(string root)
        {
            BackupRootDirectory = root;
        }


        public static string DefinitionDirectory { get; private set; }
        public static void SetDefinitionDirectory(string dir)
        {
            DefinitionDirectory = dir;
        }


        //This variable is ONLY used for premium functionality. The base download of Power Core does not track the intended directory.
        static string DynoRunsRootDirectory;
        /// <summary>
        /// Supplies and caches a DynoRuns folder under the user's Personal folder whenever the
        /// stored root is null, empty or whitespace. Each time this reset happens it logs the
        /// current stack trace.
        /// </summary>
        public static string GetDynoRunRootDirectory()
        {
            string root = DynoRunsRootDirectory;

            if (String.IsNullOrEmpty(root) || String.IsNullOrWhiteSpace(root))
            {
                Logger.Info("***Warning, resetting root dir. Root is null, empty, or whitespace.***", Environment.StackTrace);
                root = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\DynoRuns";
                DynoRunsRootDirectory = root;
            }

            return root;
        }
        public static void SetDynoRunRootDirectory(string root)
        {
            // The four branches cover every combination of old and new value being empty or not,
            // so exactly one log line with a stack trace is written per call.
            if (!String.IsNullOrEmpty(DynoRunsRootDirectory) && !String.IsNullOrEmpty(root))
            {
                Logger.Info($"***Info, setting root dir. Old == {DynoRunsRootDirectory}, New == {root}.***", Environment.StackTrace);
            }
            else if (String.IsNullOrEmpty(DynoRunsRootDirectory) && !String.IsNullOrEmpty(root))
            {
                Logger.Info($"***Info, setting root dir. Old == NullOrEmpty, New == {root}.***", Environment.StackTrace);
            }
            else if (!String.IsNullOrEmpty(DynoRunsRootDirectory) && String.IsNullOrEmpty(root))
            {
                Logger.Info($"***Info, setting root dir. Old == {DynoRunsRootDirectory}, New == NullOrEmpty.***", Environment.StackTrace);
            }
            else if (String.IsNullOrEmpty(DynoRunsRootDirectory) && String.IsNullOrEmpty(root))
            {
                Logger.Info($"***Info, setting root dir. Old == NullOrEmpty, New == NullOrEmpty.***", Environment.StackTrace);
            }

            // The value is stored unconditionally, even null or empty. In that case the next
            // GetDynoRunRootDirectory call replaces it with the default.
            DynoRunsRootDirectory = root;
        }

        // Set the following for the DynoRun Sync Drop event handler.
        public static string FileName { get; set; }
        public static string Title { get; set; }
        public static string Notes { get; set; }
        public static string Make { get; set; }
        public static string Model { get; set; }
        public static string Year { get; set; }
        public static string Customer { get; set; }
        public static string Optional { get; set; }

        public static bool IsBeta
        {
            // Only the BETA channel counts; RELEASE and any other SelectedBuildChannel value
            // report false.
            get { return SelectedBuild == SelectedBuildChannel.BETA; }
        }

        /// <summary>
        /// Returns whether Power Core is running as the designer.
        /// </summary>
        public static bool IsDesigner
        {
            get { return _IsDesigner; }
            set
            {
                _IsDesigner = value;
                // Copies the flag into the DevX package state so that code reading it there sees
                // the same value as this property.
                Controls.DevX._PackageState.IsDesigner = value;
            }
        }

        static string limLogfilePath;
        public static string LogPath
        {
            get { return limLogfilePath; }
            set { limLogfilePath = value; }
        }

        #endregion

        #region Sign in

        /// <summary>
        /// Returns true when the user ends up signed in and licenses are present or were just
        /// downloaded, and false on any sign-in or license failure. A forced refresh takes the full
        /// sign-in branch even when a session already exists.
        /// </summary>
        private async static Task<bool> PerformSignInDoWorkAsync(bool forceRefresh)
        {
            Logger.Info("SuiteInfo: Performing Sign In.");
            if (!TunesClient.IsSignedIn() || forceRefresh)
            {
                Logger.Info("Needs Sign In.");

                // Saved credentials are tried silently only when the caller requested automatic
                // sign-in. A failure here returns false at once, without showing the credentials
                // dialog.
                if (automaticSignIn && HasSavedCredentials())
                {
                    try
                    {
                        TunesClient.LoadCredentials(Properties.Settings.Default.PvOnlineUsername, Properties.Settings.Default.PvOnlinePassword);
                        await TunesClient.AuthenticateAsync();
                    }
                    catch (Exception ex)
                    {
                        string _ = ex.Message;
                        Logger.Error("Failed auto-sign in.");
                        Logger.Error(ex.ToString());
                        return false;
                    }
                }


                // With no username or password loaded, the user is prompted through the launcher's
                // main form. Otherwise a stored but unauthenticated session gets one more
                // authentication attempt, and on failure the prompt shows the error message.
                if (string.IsNullOrEmpty(TunesClient.Username) || string.IsNullOrEmpty(TunesClient.Password))
                {
                    await CloudUtils.SetupLoginCredentialsAsync(AppLauncher.GetForm());
                }
                else if (!TunesClient.IsSignedIn())
                {
                    try
                    {
                        await TunesClient.AuthenticateAsync();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex.ToString());
                        await CloudUtils.SetupLoginCredentialsAsync(AppLauncher.GetForm(), ex.Message);
                    }
                }


                // The result of the prompt is not used directly; only the client's signed-in state
                // decides the outcome.
                if (TunesClient.IsSignedIn())
                {
                    // Re-armed on every successful sign-in so the timer always tracks the current
                    // token's expiration.
                    InitSignInTimer();
                    Logger.Info("Logged in, downloading licenses.");
                    //we must be logged in now
                    try
                    {
                        // A license download failure makes the whole sign-in report false even
                        // though the session itself is valid.
                        await PermissionManager.DownloadAllLicensesAsync();
                    }
                    catch (Exception ex)
                    {
                        Logger.Info("Error downloading licenses.");
                        Logger.Error(ex.ToString());
                        return false;
                    }

                    return true;
                }
                else
                {
                    Logger.Info("Not logged in.");
                    return false;
                }
            }
            else
            {
                // Already signed in without a forced refresh: only the licenses are checked, and
                // they are downloaded if they have not been yet.
                Logger.Info("Already Logged in.");

                if (!PermissionManager.HasDownloadedLicenses)
                {
                    Logger.Warning("User Logged in, but hasn't downloaded licenses yet.");
                    try
                    {
                        await PermissionManager.DownloadAllLicensesAsync();
                    }
                    catch (Exception ex)
                    {
                        Logger.Info("Error downloading licenses.");
                        Logger.Error(ex.ToString());
                        return false;
                    }
                }
                else
                {
                    Logger.Info("Already as downloaded licenses.");
                    // Having no valid license is logged as a warning only. The method still
                    // returns true because sign-in itself succeeded.
                    if (PermissionManager.HasAnyValidLicense())
                    {
                        Logger.Info("Has Valid licenses.");
                    }
                    else
                    {
                        Logger.Warning("User Logged in, and has downloaded licesnse, but has no valid licenses.");
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Inits sign in timer.
        /// </summary>
        static void InitSignInTimer()
        {
            // The Elapsed handler is attached once when the timer is created, so repeated calls do
            // not stack handlers.
            if (SignInTimer == null)
            {
                SignInTimer = new System.Timers.Timer();
                SignInTimer.Elapsed += OnSignInTimerElapsed;
            }

            // The interval is the time left until the API token expires. For a token valid for 30
            // more days that is about 2,592,000,000 ms, which exceeds Int32.MaxValue and is cut to
            // 2,147,483,647 ms, about 24.8 days.
            double interval = (TunesClient.GetTokenExpDate(TunesClient.ApiToken) - DateTime.UtcNow).TotalMilliseconds;
            if (interval > (double)Int32.MaxValue)
            {
                interval = (double)int.MaxValue;
            }

            // Stopping first, then setting AutoReset to false before enabling, makes the timer
            // fire once for the new interval and replaces any countdown already running.
            SignInTimer.Stop();
            SignInTimer.Interval = interval;
            SignInTimer.AutoReset = false;
            SignInTimer.Enabled = true;
        }


        /// <summary>
        /// Async void because it is an event handler. It triggers a forced automatic re-sign-in,
        /// which re-arms the timer when it succeeds.
        /// </summary>
        private async static void OnSignInTimerElapsed(object sender, ElapsedEventArgs e)
        {
            SignInTimer.Stop();
            await PerformSignInAsync(true, true);
        }


        public static async Task<bool> PerformSignInAsync(bool autoSignIn = false, bool forceRefresh = false)
        {
            // Stored in a static field rather than passed along, because the worker lambda only
            // receives forceRefresh.
            automaticSignIn = autoSignIn;

            if (SignInTask == null)
            {
                // The lambda captures this call's forceRefresh. A concurrent caller that finds
                // SignInTask already set gets the first caller's refresh choice, although its own
                // autoSignIn still overwrites the shared flag.
                SignInTask = new AutoResetTask(async () => { return await PerformSignInDoWorkAsync(forceRefresh); });
            }

            // Clearing the field after the result arrives lets the next call start fresh work
            // instead of reusing a finished task.
            bool result = await SignInTask.Task();
            SignInTask = null;
            return result;
        }

        public static bool IsSignedIn()
        {
            return TunesClient.IsSignedIn();
        }

        /// <summary>
        /// Clears the cloud session and local permissions and stops the refresh timer, so an
        /// expired token will not trigger an automatic sign-in afterwards.
        /// </summary>
        public static void SignOut()
        {
            CloudUtils.SignOut();
            PermissionManager.ClearPermissions();
            SignInTimer?.Stop();

        }

        /// <summary>
        /// True only when both the saved username and the saved password contain non-whitespace
        /// text.
        /// </summary>
        public static bool HasSavedCredentials()
        {
            if (String.IsNullOrWhiteSpace(Properties.Settings.Default.PvOnlineUsername) ||
                String.IsNullOrWhiteSpace(Properties.Settings.Default.PvOnlinePassword))
            {
                return false;
            }

            return true;
        }

        public static event EventHandler SignedInChanged;

        private static void OnSignedInChanged()
        {
            if (SignedInChanged != null)
            {
                SignedInChanged(null, EventArgs.Empty);
            }
        }

        #endregion

        #region Closing suite

        public delegate void SuiteClosingEventHandler(object sender, SuiteClosingEventArgs args);
        public static event SuiteClosingEventHandler SuiteClosing;

        /// <summary>
        /// Copies the in-memory option fields and the current warning items back into the settings,
        /// then lets subscribers veto the shutdown. The returned Cancel flag is true if any handler
        /// set it.
        /// </summary>
        public static bool ClosingSuite(object sender, CloseReasons closeReasons)
        {
            Properties.Settings.Default.DoNotAskForPvogLogSwlWhenEmpty = DoNotAskForPvogLogSwlWhenEmpty;
            Properties.Settings.Default.ApplySamePvogLogSwlWhenEmpty = ApplySamePvogLogSwlWhenEmpty;
            Properties.Settings.Default.FakeSwlToApplyPvogLogs = FakeSwlToApplyPvogLogs;
            Properties.Settings.Default.SelectSwl = SelectSwl;

            List<ExpWarningItem> items = PermissionManager.GetWarningItems();
            Properties.Settings.Default.ExpWarningItems = items;

            // The same args instance goes to every subscriber, so a later handler can see or
            // override Cancel set by an earlier one.
            var args = new SuiteClosingEventArgs(closeReasons);
            if (SuiteClosing != null)
            {
                SuiteClosing(sender, args);
            }

            return args.Cancel;
        }
        #endregion
        #region Saving

        /// <summary>
        /// Looks up drum settings by configuration name and unboxes raw values. If a stored value
        /// is not exactly the cast type, the cast throws, and the caller's catch logs it. A missing
        /// drum leaves that drum's fields untouched.
        /// </summary>
        private static void GetDrumInfo(DataFile datafile, BaseLogfile lfile)
        {
            var drum1 = datafile.GetConfigurationByName("Drum 1") as Configuration;

            if (drum1 != null)
            {
                lfile.Drum1Mass = (float)drum1.GetValue("DrumMass");
                lfile.Drum1RetarderMass = (float)drum1.GetValue("RetarderMass");
                lfile.Drum1Circumference = (float)drum1.GetValue("DrumCircumference");
                lfile.Drum1Serial = ((uint)drum1.GetValue("SerialNumber")).ToString();
                lfile.Drum1TireMass = (float)drum1.GetValue("TireMass");
            }

            var drum2 = datafile.GetConfigurationByName("Drum 2") as Configuration;

            if (drum2 != null)
            {
                lfile.Drum2Mass = (float)drum2.GetValue("DrumMass");
                lfile.Drum2RetarderMass = (float)drum2.GetValue("RetarderMass");
                lfile.Drum2Circumference = (float)drum2.GetValue("DrumCircumference");
                lfile.Drum2Serial = ((uint)drum2.GetValue("SerialNumber")).ToString();
                lfile.Drum2TireMass = (float)drum2.GetValue("TireMass");
                lfile.Drum2TireMass = (float)drum2.GetValue("TireMass");
            }
        }

        /// <summary>
        /// Fills dyno, wideband and tune details into a logfile just before it is written. It
        /// applies only to logs recorded in this session, not to ones loaded from disk or CSV logs,
        /// and any error is logged without stopping the save.
        /// </summary>
        private static void BaseLogfile_BeforeSave(object sender, LogfileEventArgs e)
        {
            if (e == null || e.Logfile == null)
                return;

            try
            {
                // A logfile read from disk already carries its recording details, and CSV logs are
                // excluded, so both pass through unchanged.
                if (!e.Logfile.LoadedFromFile && !(e.Logfile is CsvLogfile))
                {
                    var lfile = e.Logfile;

                    var protoLogFile = lfile as ProtoLogWrapper;

                    if (protoLogFile != null)
                    {
                        // Stamps the machine that created the log and the gasoline stoichiometric
                        // multiplier used for AFR units, for proto-based logs only.
                        protoLogFile.CreatedByMachineId = PermissionManager.MachineID;
                        protoLogFile.AfrUnitStoich = DORLATIX.Channels.Units.Unit.AFR.AfrGasoline.Multiplier;
                    }

                    // Dyno details are read only while a dyno is connected. Otherwise Linx is
                    // marked unavailable and the remaining dyno fields keep whatever values they
                    // already hold.
                    if (DynoPortal.IsConnected())
                    {
                        Logger.WriteLine("Getting dyno information for logfile...");
                        var datafile = DynoPortal.GetDataFile(false);
                        if (datafile != null)
                        {
                            var linkConfig = datafile.GetConfigurationByType<DrumLinkConfig>();
                            if (linkConfig != null)
                            {
                                // A Linx link counts as available only when its configured mass is
                                // positive; a zero or negative mass reports false.
                                if (linkConfig.LinkMass > 0)
                                {
                                    lfile.LinxAvailable = true;
                                }
                                else
                                {
                                    lfile.LinxAvailable = false;
                                }
                            }

                            var systemConfig = datafile.GetConfigurationByType<SystemConfig>();
                            if (systemConfig != null)
                            {
                                var loc = systemConfig.Location?.Trim();

                                var pclog = lfile as ProtoLogWrapper;
                                if (pclog != null)
                                {
                                    pclog.DynoLocation = loc;
                                }

                                // A null model becomes empty and is trimmed before the model names
                                // are normalized, so surrounding spaces do not block the matches
                                // below.
                                var model = systemConfig.Model ?? string.Empty;
                                model = model.Trim();

                                // The listed raw model strings are mapped to the display form with
                                // the superscript two, e.g. "424xLC2" becomes "424xLC²".
                                if (model == "424xLC?" || model == "424xLC2")
                                {
                                    model = "424xLC²";
                                }
                                else if (model == "424xLC? Linx")
                                {
                                    model = "424xLC² Linx";
                                }

                                // Removes question marks only at the start or end of the string;
                                // ones in the middle stay.
                                model = model.Trim('?');
                                lfile.DynoModel = model;
                            }
                            else
                            {
                                lfile.DynoModel = string.Empty;
                            }

                            //get dyno device info
                            var di = (CPUDeviceInfo)DORLATIX.Devices.DeviceService.GetDevice(DynoPortal.GetConnectedDeviceID()).GetInfo();
                            lfile.DynoFirmware = di.FirmwareVersion.ToString();
                            lfile.DynoSerialNumber = di.SerialNumber;

                            // Uses the name-based overload, which skips drums that are absent
                            // instead of failing.
                            GetDrumInfo(datafile, lfile);

                            var pcLog = lfile as ProtoLogWrapper;
                            if (pcLog != null)
                            {
                                // The RPM configuration is turned into an
                                // InductiveFilterConfiguration and compared with the five known
                                // presets. A configuration that matches none of them stores a null
                                // filter name.
                                var filterconfig = new InductiveFilterConfiguration(datafile.GetConfigurationByType<RPMConfig>());

                                string filtername = null;

                                if (filterconfig == InductiveFilterConfiguration.A)
                                {
                                    filtername = "A";
                                }
                                else if (filterconfig == InductiveFilterConfiguration.B)
                                {
                                    filtername = "B";
                                }
                                else if (filterconfig == InductiveFilterConfiguration.C)
                                {
                                    filtername = "C";
                                }
                                else if (filterconfig == InductiveFilterConfiguration.D)
                                {
                                    filtername = "D";
                                }
                                else if (filterconfig == InductiveFilterConfiguration.E)
                                {
                                    filtername = "E";
                                }

                                pcLog.RpmFilter = filtername;

                                // Gear ratio and speed limit are recorded only for proto-based
                                // logs, together with the filter name.
                                pcLog.RpmGearRatio = DynoPortal.GetRpmGearRatio();
                                pcLog.DynoSpeedLimit = DynoPortal.DynoSpeedLimit;
                            }
                        }

                        // The RPM source is recorded whenever a dyno is connected, even when no
                        // data file was returned.
                        DynoRPMSource rpmSource = DynoPortal.GetRpmSource();
                        lfile.RpmSource = rpmSource;
                    }
                    else
                    {
                        //if we aren't connected, then linx will for certain not be attached throughout this run, right?
                        lfile.LinxAvailable = false;
                    }

                    Logger.WriteLine("Getting wideband info for logfile...");
                    // Takes the first connected device that provides oxygen sensor data. Its type
                    // id is stored as the wideband AFR source, and the value is left unset if no
                    // such device is connected.
                    var analChan = DeviceService.GetConnectedDevices().OfType<IO2SensorProvider>().FirstOrDefault();
                    if (analChan != null)
                    {
                        lfile.WBAfrSource = (DORLATIX.Channels.SourceTypeID)(int)analChan.ID.Type;
                    }

                    //set the tune compats that we have in our machine log, then clear it out
                    foreach (string name in Channels.ChannelManager.GetTuneCompatsSeen())
                    {
                        // Copies the tune compatibility names seen during logging into the
                        // logfile, adding to any already present.
                        lfile.TuneCompats.Add(name);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "There was an error attaching drum info to the logfile!");
            }
        }

        /// <summary>
        /// Shows the save dialog for the run just logged. On OK it builds a new proto logfile from
        /// the dialog fields and current load state and writes it on a background worker. Channel
        /// cleanup runs here only when no worker was started.
        /// </summary>
        public static void SaveRunData()
        {
            Logger.WriteLine("Logging stopped, showing Save Dyno Run form.");
            bool task_started = false;
            try
            {
                // The active form becomes the dialog owner. A null or disposed active form leaves
                // the dialog without an owner.
                Form fm = Form.ActiveForm;
                if (fm == null || fm.IsDisposed)
                {//if we are called from a message loop in another form, this will be that form
                    fm = null;
                }

                // After an urgent channel error no dialog is shown, and the finally block still
                // clears the channel data.
                if (!Channels.ChannelManager.UrgentError)
                {
                    BaseLogfile logfile = null;
                    using (var form = new FormSaveDynoRun())
                    {
                        try
                        {
                            // If showing with an owner throws InvalidOperationException, the
                            // dialog is shown again with no owner instead of abandoning the save.
                            form.ShowDialog(fm);
                        }
                        catch (InvalidOperationException ioe)
                        {
                            Logger.E(ioe, "An error occured showing the dyno run save dialog.");
                            form.ShowDialog();
                        }

                        if (form.DialogResult == DialogResult.OK)
                        {
                            // The logfile starts at the channel manager's start time, so the
                            // recorded samples line up with the run.
                            logfile = new ProtoLogWrapper(Channels.ChannelManager.StartTime);
                            logfile.FileName = form.FullValidatedSavePath;
                            logfile.Title = form.Title;
                            logfile.Notes = form.Notes;
                            logfile.Make = form.Make;
                            logfile.Model = form.Model;
                            logfile.Year = form.Year;
                            logfile.Customer = form.Customer;
                            logfile.Optional = form.Optional;

                            // Dyno and drum fields start as a localized "None" or 0. They are
                            // overwritten below only when a dyno is connected.
                            logfile.DynoModel = "None".Localize(true);
                            logfile.DynoFirmware = "None".Localize(true);
                            logfile.DynoSerialNumber = "None".Localize(true);
                            logfile.Drum1Serial = "None".Localize(true);
                            logfile.Drum1Circumference = 0.0f;
                            logfile.Drum1Mass = 0.0f;
                            logfile.Drum1RetarderMass = 0.0f;
                            logfile.Drum2Serial = "None".Localize(true);
                            logfile.Drum2Circumference = 0.0f;
                            logfile.Drum2Mass = 0.0f;
                            logfile.Drum2RetarderMass = 0.0f;

                            logfile.SoftwareVersion = SuiteInfo.GetSoftwareVersion();

                            // LoadControlUsedTracked marks that this log records whether load
                            // control was used, as opposed to the flag simply being false by
                            // default.
                            logfile.LoadTestEnabled = LoadManager.SimulationEnabled;
                            logfile.LoadControlUsed = LoadManager.LoadControlUsed;
                            logfile.LoadControlUsedTracked = true;
                            var ls = LoadManager.LoadSimulation;
                            if (ls != null)
                            {
                                logfile.LoadTestInfo = ls.ToString();
                            }
                            else
                            {
                                logfile.LoadTestInfo = "No Load Info";
                            }

                            //set the tune compats that we have in our machine log, then clear it out
                            foreach (string name in Channels.ChannelManager.GetTuneCompatsSeen())
                            {
                                logfile.TuneCompats.Add(name);
                            }

                            // Uses the typed overload, which reads both drum configurations
                            // including pickup event counts.
                            if (DynoPortal.IsConnected())
                            {
                                GetDrumInfo(logfile);
                            }
                        }

                        // A null logfile means the dialog was cancelled, so nothing is written and
                        // cleanup falls to the finally block.
                        if (logfile != null)
                        {
                            var saveLogfileWorker = new BackgroundWorker();
                            saveLogfileWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(saveLogfileWorker_RunWorkerCompleted);
                            saveLogfileWorker.DoWork += saveLogfileWorker_DoWork;
                            // The logfile is passed as the worker argument. DoWork saves it and
                            // clears channel samples off the UI thread, then RunWorkerCompleted
                            // reports the result.
                            saveLogfileWorker.RunWorkerAsync(logfile);
                            // Once the worker is running it owns the post-logging cleanup, so the
                            // finally block must skip it to avoid clearing the samples before they
                            // are captured.
                            task_started = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionMessageBox.Show("ErrorSavingFile".Localize(), "Error".Localize(), ex);
            }
            finally
            {
                // Reached on cancel, urgent error or exception. In each case nothing else will
                // clear the channel samples, so cleanup runs here.
                if(!task_started)
                {
                    Channels.ChannelManager.DoPostLoggingCleanup();
                }
            }
        }

        /// <summary>
        /// Reads both drums from the connected dyno's data file by configuration type. There are no
        /// null checks, so a missing data file or drum configuration throws into SaveRunData's
        /// catch, which shows the error box.
        /// </summary>
        private static void GetDrumInfo(BaseLogfile lfile)
        {
            var datafile = DynoPortal.GetDataFile(false);

            var drum1 = datafile.GetConfigurationByType<Drum1Config>();
            lfile.Drum1Mass = drum1.DrumMass;
            lfile.Drum1RetarderMass = drum1.RetarderMass;
            lfile.Drum1Circumference = drum1.DrumCircumference;
            lfile.Drum1Serial = drum1.SerialNumber.ToString();
            lfile.Drum1TireMass = drum1.TireMass;
            // Pickup event counts are narrowed to int here; the name-based overload does not set
            // them.
            lfile.Drum1PickupEventCount = (int)drum1.PickupEventCount;

            var drum2 = datafile.GetConfigurationByType<Drum2Config>();

            lfile.Drum2Mass = drum2.DrumMass;
            lfile.Drum2RetarderMass = drum2.RetarderMass;
            lfile.Drum2Circumference = drum2.DrumCircumference;
            lfile.Drum2Serial = drum2.SerialNumber.ToString();
            lfile.Drum2TireMass = drum2.TireMass;
            lfile.Drum2PickupEventCount = (int)drum2.PickupEventCount;
        }

        /// <summary>
        /// Runs on a worker thread. It captures the final channel data, saves the logfile, returns
        /// the list of written paths as the result, then clears the channel samples.
        /// </summary>
        private static void saveLogfileWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var start = HighAccuracyTimer.Now;
            DateTime tstart;

            // A missing or wrong-typed argument throws, and the exception reaches
            // RunWorkerCompleted as e.Error. In that case the cleanup below does not run.
            if (e.Argument is BaseLogfile logfile)
            {
            Logger.WriteLine("Beginning dynorun save...{0}", logfile.FileName);
            Logger.WriteLine("Beginning Logfile.WriteXMLFile()...");

                tstart = HighAccuracyTimer.Now;
                // Channel data must be captured before Save, because the capture fills the logfile
                // that Save writes out.
                logfile.CaptureChannelData(WriteXMLfileActionType.FINISH_LOG);
                logfile.Save(logfile.FileName);

                Logger.WriteLine("Finished Logfile.WriteXMLFile(). Duration: {0}", (HighAccuracyTimer.Now - tstart).TotalMilliseconds);

                // When the save split the log into several files, all of their names are returned.
                // Otherwise a one-item list holds the single file name.
                if (logfile.SplitFileNames != null)
                {
                    e.Result = logfile.SplitFileNames;
                }
                else
                {
                    var result = new List<string>();
                    result.Add(logfile.FileName);

                    e.Result = result;
                }
            }
            else
            {
                throw new Exception("No log file to save.");
            }
            try
            {
                Logger.WriteLine("Clearing all samples from channel manager...");
                tstart = HighAccuracyTimer.Now;
                // Cleanup runs only after a successful save. Clearing earlier would drop samples
                // the capture still needs.
                Channels.ChannelManager.DoPostLoggingCleanup();
                Logger.WriteLine("Cleared all samples. Duration {0}ms", (HighAccuracyTimer.Now - tstart).TotalMilliseconds);
            }
            catch (Exception ex)
            {
                ExceptionMessageBox.Show("Error clearing channel samples.", "Error".Localize(), ex);
            }
            Logger.WriteLine("**Entire logfile save took: {0}ms", (HighAccuracyTimer.Now - start).TotalMilliseconds);
        }

        /// <summary>
        /// Back on the thread that started the worker. It reports a failed write, or sends a
        /// metrics message and then opens each saved file, or only refreshes the data center when
        /// graphing is turned off.
        /// </summary>
        private static void saveLogfileWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("ErrorSavingFile".Localize() + "\r\n Failed file write.", "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
                
            try
            {
                // A volatile flag set through SetDoNotGraphInDataCenter, read once so the metric
                // and the branch agree.
                bool doNotGraph = GetDoNotGraphInDataCenter();

                BrirolioMetrics.SendMessage("DynoControl Run Saved", Convert.ToString(doNotGraph), "DynoControl");

                if (!doNotGraph)
                {
                    var files = e.Result as List<string>;
                    if (files != null)
                    {
                        foreach (string file in files)
                        {
                            // Each path is passed to RunCommand as a single argument, which lets
                            // the AppLauncher open it by argument.
                            SuiteInfo.RunCommand(file);
                        }
                    }
                }
                else
                {
                    // With graphing off, only a refresh command is sent, so the data center can
                    // list the new run without plotting it.
                    SuiteInfo.RunCommand("RefreshDataCenter");
                }
            }
            catch 
            {
                // Any failure while sending metrics or dispatching commands ends here with a
                // generic message box; the exception itself is not logged.
                DevExpress.XtraEditors.XtraMessageBox.Show("CannotLaunchDataAnalysis".Localize() + "MayBeMissingDLL".Localize(), "Error".Localize(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Datacenter

        /// <summary>
        /// Volatile because it can be set from the UI while the worker completion handler reads it.
        /// </summary>
        static volatile bool DoNotGraphInDatacenter = false;
        public static bool GetDoNotGraphInDataCenter()
        {
            return DoNotGraphInDatacenter;
        }
        public static void SetDoNotGraphInDataCenter(bool doNotGraph)
        {
            DoNotGraphInDatacenter = doNotGraph;
        }
        #endregion

        /// <summary>
        /// Invokes a datalog as well as any additional command line args on the message loop thread.
        /// </summary>
        public static void RunCommand(params string[] args)
        {
            //invoke on message loop thread

            Antifreeze.AutoBeginInvoke_Async((MethodInvoker)(() =>
            {
                // --trace writes a thread dump first, and the remaining arguments are still
                // processed afterwards.
                if (args.Any((a) => a == "--trace"))
                {
                    DumpTraceInfo();
                }

                // --PVCX_PIPE_DEBUG flips the debug flag and returns, so no other argument in the
                // same call is processed.
                if (args.Any((a) => a == "--PVCX_PIPE_DEBUG"))
                {
                    DebugUtil.PVCX_PIPE_DEBUG = !DebugUtil.PVCX_PIPE_DEBUG;
                    Console.WriteLine("PVCX_PIPE_DEBUG: {0}", DebugUtil.PVCX_PIPE_DEBUG? "On": "Off");
                    return;
                }

                // Once the suite is closing, incoming arguments are dropped instead of launching
                // applications.
                if (isClosing)
                {
                    Logger.Info("Suite closing, not processing argument");
                    return;
                }

                // Launch by argument runs before the immediate processing pass, and both receive
                // the same full argument array.
                AppLauncher.LaunchApplicationsByArgument(args);
                AppLauncher.ProcessReceivedArgsImmediate(args);
            }));
        }

        /// <summary>
        /// Blocking counterpart of the automatic sign-in. It only tries saved credentials, never
        /// prompts, and reports the resulting signed-in state whether or not authentication threw.
        /// </summary>
        public static bool SignInWithExistingCredentials()
        {
            if (HasSavedCredentials())
            {
                try
                {
                    TunesClient.LoadCredentials(Properties.Settings.Default.PvOnlineUsername, Properties.Settings.Default.PvOnlinePassword);
                    // Task.Run moves the async authentication onto the thread pool, so blocking on
                    // Result does not wait on the caller's synchronization context. Failures
                    // arrive wrapped in an AggregateException, which the catch logs.
                    var _ = Task.Run(() => TunesClient.AuthenticateAsync()).Result;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.ToString());
                }
            }

            return IsSignedIn();
        }

        /// <summary>
        /// Writes one block per live managed thread to a timestamped text file on the desktop and
        /// returns its path. The name uses month-day-year and a 24-hour hour with an AM/PM
        /// designator.
        /// </summary>
        public static string DumpTraceInfo()
        {
            var dumpPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), $"Power_Core_Trace_{DateTime.Now:MM-dd-yy_H-mm-ss tt}.txt");

            using (var dumpFile = File.Create(dumpPath))
            using (var stw = new StreamWriter(dumpFile))
            {
                // ClrMD attaches to this same process with suspend set to true and reads thread
                // state through the DataTarget. Disposing it at the end of the using block
                // detaches.
                using (DataTarget dataTarget = DataTarget.AttachToProcess(System.Diagnostics.Process.GetCurrentProcess().Id, suspend: true))
                {
                    // Only the first CLR loaded in the process is inspected.
                    var runtime = dataTarget.ClrVersions[0].CreateRuntime();
                    foreach (var clrThread in runtime.Threads)
                    {

                        // The thread doing the dump is skipped and noted in the file.
                        if (clrThread.ManagedThreadId != System.Threading.Thread.CurrentThread.ManagedThreadId)
                        {
                            if (clrThread.IsAlive)
                            {
                                // Threads are named by their managed id in hex unless
                                // TrackedThreadContext knows a Thread object for that id, in which
                                // case its Name is used.
                                string name = clrThread.ManagedThreadId.ToString("X");
                                System.Threading.Thread trck_th = null;

                                if(DORLATIX.Diagnostics.TrackedThreadContext.TryGetThread(clrThread.ManagedThreadId, out trck_th))
                                {
                                    name = trck_th.Name;
                                }

                                stw.WriteLine("------------------------------------------");
                                stw.WriteLine("ThreadID: {0}", name);
                                stw.WriteLine("Thread Info: IsBackground: {0}, IsSTA: {1}", clrThread.IsBackground, clrThread.IsSTA);
                                stw.WriteLine("Stack Trace: ");
                                try
                                {
                                    stw.WriteLine("Temporarily unavailible, thread.StackTrace is no longer supported.");
                                }
                                catch (Exception ex)
                                {
                                    stw.WriteLine("+++Error unwinding stack trace: {0}", ex.Message);
                                }
                                stw.WriteLine();
                                stw.WriteLine();
                            }
                            else
                            {
                                stw.WriteLine("+++Skipping terminated thread");
                            }
                        }
                        else
                        {
                            stw.WriteLine("+++Skipping Instances trace handler thread (THIS thread)");
                        }
                    }
                }
            }

            return dumpPath;
        }

        public static void DumpHeapInfo()
        {
        }
    }

}
