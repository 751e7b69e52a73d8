// Stand-in for the ScintillaNET code editor (not served here): a multi-line Windows Forms TextBox; lexer, styles and keywords only keep their values.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ScintillaNET
{
    public class Scintilla : TextBox
    {
        private WrapMode wrapMode;

        public Scintilla()
        {
            Multiline = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            Styles = new StyleCollection();
            Margins = new MarginCollection();
            Lines = new LineCollection(this);
        }

        public WrapMode WrapMode
        {
            get { return wrapMode; }
            set { wrapMode = value; WordWrap = value != WrapMode.None; }
        }

        /// <summary>
        /// In this stub the value is only kept and no guides are drawn, unlike ScintillaNET.
        /// </summary>
        public IndentView IndentationGuides { get; set; }

        public bool UseTabs
        {
            get { return AcceptsTab; }
            set { AcceptsTab = value; }
        }

        public StyleCollection Styles { get; }

        public FontQuality FontQuality { get; set; }

        /// <summary>
        /// Setting the lexer colours nothing here. In ScintillaNET the Python lexer styles the text
        /// using Styles and the keyword sets.
        /// </summary>
        public Lexer Lexer { get; set; }

        public MarginCollection Margins { get; }

        public new LineCollection Lines { get; }

        private readonly Dictionary<int, string> keywords = new Dictionary<int, string>();

        /// <summary>Keeps the space-separated keywords of the set.</summary>
        public void SetKeywords(int set, string keywords)
        {
            this.keywords[set] = keywords;
        }

        /// <summary>The width in pixels of the text in the editor's font.</summary>
        public int TextWidth(int style, string text)
        {
            // The style argument is ignored and the control's own Font is measured, whereas
            // ScintillaNET measures the text in the given style's font.
            return TextRenderer.MeasureText(text, Font).Width;
        }
    }

    public enum WrapMode { None }

    public enum IndentView { LookBoth }

    public enum FontQuality { LcdOptimized }

    public enum Lexer { Python }

    /// <summary>The editor's lines: one more than its line breaks.</summary>
    public class LineCollection
    {
        private readonly TextBox owner;

        internal LineCollection(TextBox owner)
        {
            this.owner = owner;
        }

        public int Count => owner.Text.Split('\n').Length;
    }

    public class MarginCollection
    {
        private readonly Dictionary<int, Margin> margins = new Dictionary<int, Margin>();

        public Margin this[int index]
        {
            get
            {
                if (!margins.TryGetValue(index, out Margin margin))
                    margins[index] = margin = new Margin();
                return margin;
            }
        }
    }

    public class Margin
    {
        public int Width { get; set; }
    }

    public class StyleCollection
    {
        private readonly Dictionary<int, Style> styles = new Dictionary<int, Style>();

        public Style this[int index]
        {
            get
            {
                if (!styles.TryGetValue(index, out Style style))
                    styles[index] = style = new Style();
                return style;
            }
        }
    }

    /// <summary>A style's colours and font, and the style numbers (as ScintillaNET numbers them).</summary>
    public class Style
    {
        public const int Default = 32;
        public const int LineNumber = 33;

        public Color ForeColor { get; set; }
        public string Font { get; set; }
        public int Size { get; set; }

        public static class Python
        {
            public const int CommentLine = 1;
            public const int Number = 2;
            public const int String = 3;
            public const int Character = 4;
            public const int Word = 5;
            public const int ClassName = 8;
            public const int DefName = 9;
            public const int Operator = 10;
            public const int Identifier = 11;
            public const int CommentBlock = 12;
            public const int Word2 = 14;
        }
    }
}
