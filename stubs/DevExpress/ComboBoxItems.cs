// Stand-in for the DevExpress UI library (not served here): adding any collection (for example Color values) to a combo editor's items.
using System.Collections;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public static class ComboBoxItemsExtensions
    {
        public static void AddRange(this ComboBox.ObjectCollection items, ICollection values)
        {
            foreach (var value in values)
                items.Add(value);
        }
    }
}
