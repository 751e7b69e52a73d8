using System;
using System.Windows.Forms;

namespace DORLATIX.Utils
{
    /// <summary>
    /// Runs work on the UI thread (the thread of the first open form) without blocking the
    /// caller. With no open form there is no UI thread, and the work runs directly.
    /// </summary>
    public static class Antifreeze
    {
        static Form UiForm()
        {
            try
            {
                foreach (Form form in Application.OpenForms)
                    if (form.IsHandleCreated && !form.IsDisposed)
                        return form;
            }
            catch (InvalidOperationException)
            {
                // The list changed while it was read; treated as no form.
            }
            return null;
        }

        /// <summary>
        /// Always queues the work on the UI thread, even when called from it.
        /// </summary>
        public static void BeginInvoke_Async(MethodInvoker method)
        {
            var form = UiForm();
            if (form != null)
                form.BeginInvoke(method);
            else
                method();
        }

        /// <summary>
        /// Runs the work on the UI thread and waits for it; at once when already there or with no UI thread.
        /// </summary>
        public static void AutoInvoke_Blocking(MethodInvoker method)
        {
            var form = UiForm();
            if (form != null && form.InvokeRequired)
                form.Invoke(method);
            else
                method();
        }

        /// <summary>True when the caller is not on the UI thread (and there is one).</summary>
        public static bool InvokeRequired
        {
            get
            {
                var form = UiForm();
                return form != null && form.InvokeRequired;
            }
        }

        /// <summary>Runs the work on the UI thread and waits for it; directly when there is no UI thread.</summary>
        public static void Invoke_Blocking(MethodInvoker method)
        {
            var form = UiForm();
            if (form != null)
                form.Invoke(method);
            else
                method();
        }

        /// <summary>
        /// Runs the work at once when already on the UI thread, otherwise queues it there.
        /// </summary>
        public static void AutoBeginInvoke_Async(this MethodInvoker method)
        {
            var form = UiForm();
            if (form != null && form.InvokeRequired)
                form.BeginInvoke(method);
            else
                method();
        }
    }
}
