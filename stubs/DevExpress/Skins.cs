// Stand-in for the DevExpress UI library (not served here): DevExpress.Skins; no skins ship here, so every skin is the plain system-colour look.
using System.Drawing;
using DevExpress.LookAndFeel;

namespace DevExpress.Skins
{
    public enum CommonColors { Highlight, HighlightText, HideSelection }

    public class SkinColor
    {
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }

    public class SkinElement
    {
        public SkinColor Color { get; } = new SkinColor();
    }

    public class SkinColors
    {
        public Color this[CommonColors color]
        {
            get
            {
                switch (color)
                {
                    case CommonColors.Highlight: return SystemColors.Highlight;
                    case CommonColors.HighlightText: return SystemColors.HighlightText;
                    default: return SystemColors.ControlDark;
                }
            }
        }
    }

    /// <summary>Elements by name: a header is drawn like a control, anything else like a window.</summary>
    public class Skin
    {
        private readonly System.Collections.Generic.Dictionary<string, SkinElement> elements = new System.Collections.Generic.Dictionary<string, SkinElement>();

        public Skin CommonSkin => CommonSkins.Common;

        public SkinColors Colors { get; } = new SkinColors();

        public SkinElement this[string name]
        {
            get
            {
                if (!elements.TryGetValue(name, out SkinElement element))
                {
                    bool header = name == GridSkins.SkinHeader;
                    element = new SkinElement();
                    element.Color.ForeColor = header ? SystemColors.ControlText : SystemColors.WindowText;
                    element.Color.BackColor = header ? SystemColors.Control : SystemColors.Window;
                    elements[name] = element;
                }
                return element;
            }
        }

        /// <summary>The skin's colour for a system colour: with no skin, the system colour's own value.</summary>
        public Color GetSystemColor(Color color)
        {
            return Color.FromArgb(color.ToArgb());
        }
    }

    public static class CommonSkins
    {
        internal static readonly Skin Common = new Skin();

        public static Skin GetSkin(UserLookAndFeel lookAndFeel) => Common;
    }

    public static class GridSkins
    {
        public const string SkinHeader = "Header";
        public const string SkinGridRow = "GridRow";

        private static readonly Skin Grid = new Skin();

        public static Skin GetSkin(UserLookAndFeel lookAndFeel) => Grid;
    }
}
