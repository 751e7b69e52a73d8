// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraVerticalGrid property grid on the Windows Forms PropertyGrid, showing and editing the selected object's properties.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraVerticalGrid
{
    public class PropertyGridControl : PropertyGrid, ISupportInitialize
    {
        /// <summary>Rebuilds the rows from the selected object's properties.</summary>
        public void RetrieveFields()
        {
            Refresh();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
