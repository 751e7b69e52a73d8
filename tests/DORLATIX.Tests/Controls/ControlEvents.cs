using System;
using System.Reflection;
using System.Windows.Forms;

namespace DORLATIX.Tests
{
    static class ControlEvents
    {
        /// <summary>Delivers a key, mouse or other event to a control the way Windows Forms does (its On... method).</summary>
        public static void Send(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }
    }
}
