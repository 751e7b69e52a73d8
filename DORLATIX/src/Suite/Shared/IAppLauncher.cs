/*
 * Defines what a launcher host offers to other code. This covers closing with a reason, setting
 * the user, launching or forwarding applications by argument, showing hardware-manager and
 * boot-wait windows, and checking for definition updates. SuiteClosingEventArgs carries the close
 * reason and a Cancel flag that handlers may set.
 */
using System;
using System.Windows.Forms;
using System.Security.Claims;
using System.Threading.Tasks;

namespace DORLATIX.Suite.Shared
{
    /// <summary>
    /// Each value is a distinct bit, so reasons combine; for example, UserRequested | Restarting is
    /// 0x9, and Unknown is zero, meaning no bits are set.
    /// </summary>
    [Flags]
    public enum CloseReasons
    {
        Unknown = 0x0,
        UserRequested = 0x1,
        WindowsShutdown = 0x2,
        Error = 0x4,
        Restarting = 0x8,
        UpgradingSoftware = 0x10,
    }

    public class SuiteClosingEventArgs : EventArgs
    {
        public SuiteClosingEventArgs(CloseReasons reason)
        {
            CloseReason = reason;
        }
        public bool Cancel { get; set; }
        public CloseReasons CloseReason { get; }
    }

    public enum SelectedBuildChannel
    {
        ALPHA,
        BETA,
        RELEASE
    }

    public interface IAppLauncher
    {
        bool Close(object sender, CloseReasons closeReasons);
        void SetUser(ClaimsPrincipal user);
        void LaunchApplicationsByArgument(params String[] args);
        void ProcessReceivedArgsImmediate(params String[] args);
        void ShowHardwareManager(bool checkForDeviceUpdates);

        DialogResult ShowHardwareManagerModal(Form parent);
        DialogResult ShowDirectConnectBootWaitModal(Form parent);
        
        bool HardwareManagerOpen();
        bool DirectConnectBootWaitOpen();
        void Activate();
        void FixWindow(Form form);
        Task CheckForDefinitionUpdates(Form parentForm = null);

        Form GetForm();
    }
}
