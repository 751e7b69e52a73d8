using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DORLATIX.Controls.Grids.Appearances
{
    /// <summary>Colours, border, font and opacity of one kind of grid cell.</summary>
    public class BasicAppearance
    {
        public Color BackColor { get; set; } = SystemColors.Window;
        public Color BackColor2 { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = SystemColors.Control;
        public ButtonBorderStyle BorderStyle { get; set; } = ButtonBorderStyle.Solid;
        public Font Font { get; set; } = new Font("Tahoma", 8.25F);
        public Color ForeColor { get; set; } = SystemColors.ControlText;
        public LinearGradientMode GradientMode { get; set; } = LinearGradientMode.Vertical;
        public byte Opacity { get; set; } = 255;
    }
}
