// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraEditors colour picker, a drop-down list of colour swatches.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Lists the standard colours plus the one set in code, each drawn as a swatch; EditValue is
    /// the chosen Color, and EditValueChanged is raised whenever it changes.
    /// </summary>
    public class ColorPickEdit : ComboBox
    {
        private static readonly Color[] Palette =
        {
            Color.Black, Color.White, Color.Gray, Color.Red, Color.Orange, Color.Yellow, Color.Lime,
            Color.Green, Color.Cyan, Color.Blue, Color.Magenta, Color.Purple, Color.Brown, Color.Salmon,
        };

        private Color color = Color.Empty;

        public ColorPickEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            foreach (var c in Palette)
                Items.Add(c);
        }

        /// <summary>
        /// AutomaticColor and the Show settings change nothing: the list is always the fixed
        /// palette plus colours set in code, unlike DevExpress.
        /// </summary>
        public RepositoryItemColorPickEdit Properties { get; } = new RepositoryItemColorPickEdit();

        public Color Color
        {
            get { return color; }
            set
            {
                if (color == value)
                    return;
                color = value;
                if (!value.IsEmpty && !Items.Contains(value))
                    Items.Add(value);
                SelectedIndex = value.IsEmpty ? -1 : Items.IndexOf(value);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object EditValue
        {
            get { return color; }
            set { Color = value is Color c ? c : Color.Empty; }
        }

        public event EventHandler EditValueChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectedItem is Color c)
                Color = c;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                var c = (Color)Items[e.Index];
                var swatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Width - 4, e.Bounds.Height - 4);
                using (var brush = new SolidBrush(c))
                    e.Graphics.FillRectangle(brush, swatch);
                e.Graphics.DrawRectangle(Pens.Black, swatch);
            }
            e.DrawFocusRectangle();
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemColorPickEdit : RepositoryItemButtonEdit
    {
        public Color AutomaticColor { get; set; }
        public bool ShowCustomColors { get; set; }
        public bool ShowSystemColors { get; set; }
    }
}
