// Stand-in for the DevExpress UI library (not served here): DevExpress.Utils appearance and tooltip types, which only keep their values.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils
{
    // Default/None is the unset value an appearance starts with.
    public enum HorzAlignment { Default, Near, Center, Far }

    public enum VertAlignment { Default, Top, Center }

    public enum Trimming { Default, EllipsisWord }

    public enum WordWrap { Default, Wrap }

    public enum FormatType { None, Numeric }

    public class AppearanceObject
    {
        private Font font;

        /// <summary>The font given, else the Windows Forms default font (as an unset appearance paints).</summary>
        public Font Font
        {
            get { return font ?? System.Windows.Forms.Control.DefaultFont; }
            set { font = value; }
        }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public Image Image { get; set; }
        public ContentAlignment ImageAlign { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseImage { get; set; }
        public bool UseImageAlign { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public Trimming Trimming { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    public class FormatInfo
    {
        public string FormatString { get; set; }
        public FormatType FormatType { get; set; }
    }

    public class SuperToolTip
    {
        public List<ToolTipItem> Items { get; } = new List<ToolTipItem>();
    }

    public class ToolTipItem
    {
        public string Text { get; set; }
        public int LeftIndent { get; set; }
    }

    public class ToolTipTitleItem : ToolTipItem
    {
    }
}
