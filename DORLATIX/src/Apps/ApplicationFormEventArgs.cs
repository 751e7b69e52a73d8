/*
 * Carries a closing application form to event handlers, together with a key read from the form's
 * Tag when that Tag holds a Guid.
 */
using System;

namespace DORLATIX.Apps
{
    public class ApplicationFormEventArgs : EventArgs
    {
        public System.Windows.Forms.Form ApplicationForm { get; }
        public Guid ApplicationKey { get; }

        public ApplicationFormEventArgs(System.Windows.Forms.Form applicationForm)
        {
            ApplicationForm = applicationForm;
            Guid? key = applicationForm.Tag as Guid?;
            if (key != null)
                ApplicationKey = (Guid)key;
        }
    }
}
