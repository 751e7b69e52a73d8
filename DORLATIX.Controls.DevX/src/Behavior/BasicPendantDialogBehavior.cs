/*
 * Routes pendant rocker presses to a WinForms dialog while it is open. AttachTo subscribes the
 * handler to the static DynoPortal.PendantButtonDown event, and closing the form unsubscribes it.
 * Rocker 12 runs cancel when the cancel button holds focus and accept otherwise. Rockers 10 and 11
 * move focus between the accept and cancel buttons, and rockers 08 and 09 call the optional up and
 * down delegates. A press still unhandled after routing focuses the window and is marked handled.
 */
using System;
using System.Windows.Forms;

using DORLATIX.Devices.DynoRT.Pendant;
using DORLATIX.DevicePortal;

namespace DORLATIX.Controls.DevX.Behavior
{
    public class BasicPendantDialogBehavior
    {
        private readonly Form window;

        /// <summary>
        /// The default clicks the form's AcceptButton and returns false when none is set, so the
        /// press falls through to the window-focus step at the end of the handler.
        /// </summary>
        public Func<Form, bool> DoAccept { get; set; } = (c) =>
        {
            var success = false;
            if (c.AcceptButton != null)
            {
                c.AcceptButton.PerformClick();
                success = true;
            }
            return success;
        };

        public Func<bool> UpButtonAction { get; set; }

        public Func<bool> DownButtonAction { get; set; }

        public Func<Form, bool> DoCancel { get; set; } = (f) =>
        {
            var success = false;

            if (f.CancelButton != null)
            {
                f.CancelButton.PerformClick();
                success = true;
            }

            return success;
        };

        /// <summary>
        /// The constructor sets this to report whether the CancelButton, as a Control, contains
        /// focus. If it is null, rocker 12 always tries accept and rockers 10 and 11 always focus
        /// cancel.
        /// </summary>
        public Func<Form, bool> IsCancelSelected { get; set; }

        private BasicPendantDialogBehavior(Form window)
        {
            this.window = window;
            // The portal event is static and holds this handler, so it must be removed when the
            // form closes, or presses keep reaching a closed form.
            window.FormClosed += Window_FormClosed;
            DynoPortal.PendantButtonDown += DynoPortal_PendantButtonDown;

            this.IsCancelSelected = win =>
            {
                var cancelButton = win.CancelButton as Control;
                return cancelButton != null && cancelButton.ContainsFocus;
            };
        }

        private void DynoPortal_PendantButtonDown(object sender, PendantButtonEventArgs e)
        {
            // A press already handled by an earlier subscriber skips routing but still reaches the
            // final check.
            if (!e.Handled)
            {
                switch (e.Button)
                {
                    case PendantChannelID.Pendant_Rocker_12:
                        // For example, with the cancel button focused, rocker 12 clicks cancel;
                        // with any other control focused, it clicks the accept button.
                        if (this.IsCancelSelected != null
                            && this.IsCancelSelected.Invoke(this.window))
                        {
                            if (this.DoCancel != null
                                && this.DoCancel.Invoke(this.window))
                            {
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            // Rocker Pendant 12 pressed = Process button of the form
                            if (this.DoAccept != null
                                && this.DoAccept.Invoke(this.window))
                            {
                                e.Handled = true;
                            }
                        }
                        
                        break;
                    case PendantChannelID.Pendant_Rocker_10:
                    case PendantChannelID.Pendant_Rocker_11:
                        // If cancel is selected (or cancel button focused...), go to process button
                        if (this.IsCancelSelected != null
                            && this.IsCancelSelected.Invoke(this.window))
                        {
                            // When cancel holds focus, both rockers move focus to the accept
                            // button; otherwise they move it to cancel, so either rocker toggles
                            // between the two.
                            if (this.window.AcceptButton is Control process)
                            {
                                process.Focus();
                                e.Handled = true;
                            }
                        }
                        else if (this.window.CancelButton is Control cancel)
                        {
                            cancel.Focus();
                            e.Handled = true;
                        }

                        break;
                    case PendantChannelID.Pendant_Rocker_08:
                        if (this.UpButtonAction != null)
                            e.Handled = this.UpButtonAction();
                        break;
                    case PendantChannelID.Pendant_Rocker_09:
                        if (this.DownButtonAction != null)
                            e.Handled = this.DownButtonAction();
                        break;
                }
            }

            // After this block Handled is always true, so later subscribers see every press as
            // consumed.
            if (!e.Handled)
            {
                // Focuses the window so changes are applied
                this.window.Focus();
                e.Handled = true;
            }
        }

        private void Window_FormClosed(object sender, FormClosedEventArgs e)
        {
            DynoPortal.PendantButtonDown -= DynoPortal_PendantButtonDown;
        }

        public static BasicPendantDialogBehavior AttachTo(Form window)
        {
            return new BasicPendantDialogBehavior(window);
        }
    }
}
