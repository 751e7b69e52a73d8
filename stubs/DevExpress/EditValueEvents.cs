// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraEditors.Controls edit value formatting event.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);
}
