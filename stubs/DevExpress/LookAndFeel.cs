// Stand-in for the DevExpress UI library (not served here): DevExpress.LookAndFeel, the look a control is drawn with, which keeps the style given and reports its changes.
using System;
using System.Windows.Forms;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    public class UserLookAndFeel
    {
        private LookAndFeelStyle style = LookAndFeelStyle.Skin;

        public UserLookAndFeel(Control owner)
        {
            Owner = owner;
        }

        public Control Owner { get; }

        public LookAndFeelStyle Style
        {
            get { return style; }
            set
            {
                if (style == value)
                    return;
                style = value;
                StyleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler StyleChanged;
    }
}
