// Stand-in for the DevExpress gauges library (not served here): DevExpress.XtraGauges.Core.Drawing brushes, shaders, string formats and appearances, which keep the values they are given.
using System;
using System.Drawing;

namespace DevExpress.XtraGauges.Core.Drawing
{
    public abstract class BrushObject
    {
        /// <summary>The colour the stand-in paints this brush with.</summary>
        internal abstract Color PaintColor { get; }

        /// <summary>Reads a colour written as a name, "#RRGGBB" or "#AARRGGBB".</summary>
        internal static Color ParseColor(string text)
        {
            text = (text ?? "").Trim();
            if (text.Length == 0)
                return Color.Empty;
            if (text.StartsWith("#"))
            {
                uint v = Convert.ToUInt32(text.Substring(1), 16);
                return text.Length == 7 ? Color.FromArgb(255, Color.FromArgb((int)v)) : Color.FromArgb((int)v);
            }
            return Color.FromName(text);
        }

        /// <summary>The text after "key:" up to the next ';' or ']'.</summary>
        internal static string ReadPart(string data, string key)
        {
            int i = (data ?? "").IndexOf(key + ":", StringComparison.Ordinal);
            if (i < 0)
                return "";
            i += key.Length + 1;
            int end = data.IndexOfAny(new[] { ';', ']' }, i);
            return end < 0 ? data.Substring(i) : data.Substring(i, end - i);
        }
    }

    public class SolidBrushObject : BrushObject
    {
        /// <summary>Data as "Color:Name" or "Color:#AARRGGBB".</summary>
        public SolidBrushObject(string data)
        {
            Color = ParseColor(ReadPart(data, "Color"));
        }

        public SolidBrushObject(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        internal override Color PaintColor
        {
            get { return Color; }
        }
    }

    public class LinearGradientBrushObject : BrushObject
    {
        /// <summary>Data as "Geometry[...] Colors[Start:Name;End:Name]"; kept as given.</summary>
        public LinearGradientBrushObject(string data)
        {
            Data = data;
        }

        internal string Data { get; }

        internal override Color PaintColor
        {
            get
            {
                int i = (Data ?? "").IndexOf("Colors[", StringComparison.Ordinal);
                return ParseColor(ReadPart(i < 0 ? Data : Data.Substring(i), "End"));
            }
        }
    }

    public abstract class BaseColorShader
    {
        internal BaseColorShader(string data)
        {
            Data = data;
        }

        internal string Data { get; }
    }

    public class StyleShader : BaseColorShader
    {
        public StyleShader(string data) : base(data)
        {
        }
    }

    public class OpacityShader : BaseColorShader
    {
        public OpacityShader(string data) : base(data)
        {
        }
    }

    public class StringFormatObject
    {
        internal StringFormatObject()
        {
        }

        public StringFormatObject(StringAlignment alignment, StringAlignment lineAlignment, StringTrimming trimming, StringFormatFlags flags)
        {
            Alignment = alignment;
            LineAlignment = lineAlignment;
            Trimming = trimming;
            FormatFlags = flags;
        }

        public StringAlignment Alignment { get; set; } = StringAlignment.Center;
        internal StringAlignment LineAlignment { get; set; } = StringAlignment.Center;
        internal StringTrimming Trimming { get; set; }
        internal StringFormatFlags FormatFlags { get; set; }

        internal StringFormat ToStringFormat()
        {
            return new StringFormat(FormatFlags) { Alignment = Alignment, LineAlignment = LineAlignment, Trimming = Trimming };
        }
    }

    /// <summary>How a text of a gauge is painted.</summary>
    public class BaseTextAppearance
    {
        private Font font;

        /// <summary>The font given, else the Windows Forms default font.</summary>
        public Font Font
        {
            get { return font ?? System.Windows.Forms.Control.DefaultFont; }
            set { font = value; }
        }

        public StringFormatObject Format { get; set; } = new StringFormatObject();
        public BrushObject TextBrush { get; set; }
    }

    /// <summary>How a shape of a gauge is filled and outlined.</summary>
    public class BaseShapeAppearance
    {
        public BrushObject ContentBrush { get; set; }
        public BrushObject BorderBrush { get; set; }
        public float BorderWidth { get; set; }
    }
}
