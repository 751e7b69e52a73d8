/*
 * Draws label text rotated about the centre of the label, falling back to ordinary Label painting
 * when the angle is zero.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DORLATIX.Controls.Labels
{
    /// <summary>A label whose text is drawn turned by Angle degrees (clockwise), centred in the label.</summary>
    public class RotateLabel : Label
    {
        private float angle;

        public float Angle
        {
            get { return angle; }
            // Invalidate makes each new angle show on the next paint.
            set { angle = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (angle == 0)
            {
                // Only this path honours the Label's own layout settings such as TextAlign.
                base.OnPaint(e);
                return;
            }
            SizeF size = e.Graphics.MeasureString(Text, Font);
            // Origin moves to the centre, then rotation applies; drawing at minus half the
            // measured size centres the text on that origin.
            e.Graphics.TranslateTransform(Width / 2f, Height / 2f);
            e.Graphics.RotateTransform(angle);
            using (var brush = new SolidBrush(ForeColor))
                e.Graphics.DrawString(Text, Font, brush, -size.Width / 2, -size.Height / 2);
            // Undoes the transform so later painting on this Graphics is not rotated.
            e.Graphics.ResetTransform();
        }
    }
}
