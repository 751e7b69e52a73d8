/*
 * Signs the user in to the online service. A login dialog is shown in a loop, and the entered
 * values are stored in the user settings and loaded into TunesClient. Authentication is then
 * attempted behind a wait form. A failed attempt reopens the dialog with the error text; OK with
 * success, or any other dialog result, ends the loop. The result is the client's signed-in state.
 * SignOut clears the loaded credentials and all stored values.
 */
using DORLATIX.Suite.SharedForms;
using DORLATIX.Diagnostics;
using DORLATIX.Web.Client;
using System;
using System.Windows.Forms;
using System.Security.Authentication;
using DORLATIX.Suite.Shared.Properties;

namespace DORLATIX.Suite.Shared
{
    // Settings is the part's Properties.Settings, not the namespace DORLATIX.Settings.
    using Settings = DORLATIX.Suite.Shared.Properties.Settings;
    internal static class CloudUtils
    {
        public async static System.Threading.Tasks.Task<bool> SetupLoginCredentialsAsync(Form parent, string previousErrorMessage = null)
        {
            Logger.Info("CloudUtils: Setup Loggin.", "");

            // Returning false means the user cancelled..
            // Failed authentication means we prompt the user until they enter the right value..

            while (true)
            {
                // A new form is created and disposed on each pass, so each retry starts from the
                // saved settings plus the last error message.
                using (var form = new FormLogin())
                {
                    if (!String.IsNullOrEmpty(previousErrorMessage))
                    {
                        form.SetErrorMessage(previousErrorMessage);
                    }

                    form.CreateAccountLink = "https://www.account-portal.example/customer/account/create/";
                    form.ForgotPasswordLink = "https://www.account-portal.example/customer/account/forgotpassword/";

                    // Stored username and password prefill the form only when the remember flag is
                    // set; otherwise the fields keep the form's own defaults.
                    if (Settings.Default.RememberPvOnlinePassword)
                    {
                        form.Username = Settings.Default.PvOnlineUsername;
                        form.Password = Settings.Default.PvOnlinePassword;
                    }
                    form.RememberPassword = Settings.Default.RememberPvOnlinePassword;
                    form.ShowAtStartup = Settings.Default.AutoSignIn;

                    if (form.ShowDialog(parent) == DialogResult.OK)
                    {
                        // Credentials are loaded and settings saved before authenticating. The old
                        // token is cleared at this point, so a failed attempt still leaves the new
                        // username and password stored when remember is on.
                        TunesClient.LoadCredentials(form.Username, form.Password);
                        Settings.Default.RememberPvOnlinePassword = form.RememberPassword;
                        Settings.Default.PvOnlineToken = null;
                        Settings.Default.AutoSignIn = form.ShowAtStartup;
                        if (form.RememberPassword)
                        {
                            Settings.Default.PvOnlineUsername = form.Username;
                            Settings.Default.PvOnlinePassword = form.Password;
                        }
                        else
                        {
                            Settings.Default.PvOnlineUsername = null;
                            Settings.Default.PvOnlinePassword = null;
                        }
                        Settings.Default.Save();

                        try
                        {
                            // The wait form is disposed when the using block ends, even when
                            // AuthenticateAsync throws, so it is gone before the dialog reopens.
                            using (new QuickWaitForm(parent, "Please Wait...", "Authenticating with server..."))
                            {
                                string token = await TunesClient.AuthenticateAsync();

                                // The token is kept only under the remember flag; if remember is
                                // off, the token cleared earlier stays null.
                                if (Settings.Default.RememberPvOnlinePassword)
                                {
                                    Settings.Default.PvOnlineToken = token;
                                    Settings.Default.Save();
                                }
                            }
                            break;
                        }
                        catch (InvalidCredentialException ex)
                        {
                            Logger.Error("Failed authenticate with invalide credentials.", "");
                            Logger.Error(ex.ToString(), "");
                            // The message is carried into the next pass, where SetErrorMessage
                            // shows it on the new dialog. The general catch below does the same
                            // for any other failure.
                            previousErrorMessage = ex.Message;
                            continue;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Failed authenticate with other error.", "");
                            Logger.Error(ex.ToString(), "");
                            previousErrorMessage = ex.Message;
                            continue;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // The result comes from the client's state, not from which exit the loop took.
            return TunesClient.IsSignedIn();
        }

        /// <summary>
        /// The remember and auto sign-in flags are left unchanged; only the credentials and the
        /// token are cleared.
        /// </summary>
        public static void SignOut()
        {
            Logger.Info("CloudUtils: Signing out.", "");
            TunesClient.LoadCredentials(null, null);
            Settings.Default.PvOnlineUsername = null;
            Settings.Default.PvOnlinePassword = null;
            Settings.Default.PvOnlineToken = null;
            Settings.Default.Save();
        }
    }
}
