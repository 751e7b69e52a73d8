// Stand-in for the DevExpress gauges library (not served here): DevExpress.XtraGauges.Win.Base gauge base with its labels.
using System.Drawing;
using DevExpress.XtraGauges.Core.Model;

namespace DevExpress.XtraGauges.Win.Base
{
    public class LabelComponent : Label
    {
    }

    public class LabelComponentCollection : ComponentCollection<LabelComponent>
    {
        internal LabelComponentCollection(object owner) : base(owner)
        {
        }
    }

    /// <summary>A gauge of the Windows Forms control: it has labels, painted over its other parts.</summary>
    public abstract class BaseGaugeWin : BaseGauge
    {
        internal BaseGaugeWin()
        {
            Labels = new LabelComponentCollection(this);
        }

        public LabelComponentCollection Labels { get; }

        internal void PaintLabels(Graphics g)
        {
            foreach (var label in Labels)
                label.Paint(g);
        }
    }
}
