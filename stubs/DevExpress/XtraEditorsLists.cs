// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraEditors user control, group box, list boxes, split container, scrollable panel and spin editor on plain Windows Forms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl
    {
    }

    public class XtraScrollableControl : ScrollableControl
    {
        public XtraScrollableControl()
        {
            AutoScroll = true;
        }

        /// <summary>
        /// The value is only kept in this stub and scrolls nothing, whereas DevExpress scrolls a
        /// control into view when it gets focus.
        /// </summary>
        public bool AlwaysScrollActiveControlIntoView { get; set; }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class SplitContainerControl : SplitContainer
    {
        public int SplitterPosition
        {
            get { return SplitterDistance; }
            set { SplitterDistance = value; }
        }
    }

    public class ListBoxDrawItemEventArgs : EventArgs
    {
    }

    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    public class CustomItemDisplayTextEventArgs : EventArgs
    {
        public object Item { get; internal set; }
        public object Value { get; internal set; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomItemDisplayTextEventHandler(object sender, CustomItemDisplayTextEventArgs e);

    /// <summary>
    /// A list box whose SelectedValue is the selected item itself (no data source needed),
    /// SortOrder Ascending sorts it, and CustomItemDisplayText gives each item's text.
    /// </summary>
    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public ListBoxControl()
        {
            FormattingEnabled = true;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// This hides the list box's own border style, so a value set here is kept but never
        /// changes the border, unlike DevExpress, which draws the border it names.
        /// </summary>
        public new BorderStyles BorderStyle { get; set; }

        public new ListBoxItemCollection Items => (ListBoxItemCollection)base.Items;

        protected override ObjectCollection CreateItemCollection()
        {
            return new ListBoxItemCollection(this);
        }

        public SortOrder SortOrder
        {
            get { return Sorted ? SortOrder.Ascending : SortOrder.None; }
            set { Sorted = value != SortOrder.None; }
        }

        public new object SelectedValue
        {
            get { return SelectedItem; }
            set { SelectedIndex = value == null ? -1 : Items.IndexOf(value); }
        }

        /// <summary>Adds each value of the enum as an item.</summary>
        public void AddEnum<TEnum>()
        {
            foreach (object value in Enum.GetValues(typeof(TEnum)))
                Items.Add(value);
        }

        /// <summary>
        /// This stub never raises the event, whereas DevExpress raises DrawItem as each item is
        /// painted, so handlers attached here draw nothing.
        /// </summary>
        public event ListBoxDrawItemEventHandler DrawItem;
        public event CustomItemDisplayTextEventHandler CustomItemDisplayText;

        protected override void OnFormat(ListControlConvertEventArgs e)
        {
            base.OnFormat(e);
            if (CustomItemDisplayText == null)
                return;
            var args = new CustomItemDisplayTextEventArgs { Item = e.ListItem, Value = e.ListItem, DisplayText = Convert.ToString(e.Value) };
            CustomItemDisplayText(this, args);
            e.Value = args.DisplayText;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>The list's items; a null item is simply not found.</summary>
    public class ListBoxItemCollection : ListBox.ObjectCollection
    {
        public ListBoxItemCollection(ListBox owner) : base(owner)
        {
        }

        public new int IndexOf(object value)
        {
            return value == null ? -1 : base.IndexOf(value);
        }
    }

    public class ImageListBoxControl : ListBoxControl
    {
    }

        public class BaseEdit : TextBox
    {
        /// <summary>
        /// In this stub the edit value is the text itself: it is set through Convert.ToString and
        /// read back as a string. DevExpress's EditValue instead keeps the object given, with its
        /// own type.
        /// </summary>
        public virtual object EditValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }

        public event EventHandler EditValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }

    /// <summary>The value shown as text in DisplayFormat; Up/Down keys step it by Increment within MinValue..MaxValue.</summary>
    public class SpinEdit : BaseEdit
    {
        public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();

        public decimal Value
        {
            get { return Convert.ToDecimal(EditValue ?? 0m); }
            set { EditValue = value; }
        }

        public override object EditValue
        {
            get { return decimal.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out decimal value) ? (object)value : null; }
            set
            {
                decimal number = value == null ? 0m : Convert.ToDecimal(value);
                if (!Properties.IsFloatValue)
                    number = Math.Round(number);
                string text = value == null ? string.Empty : number.ToString(Properties.DisplayFormat.FormatString, CultureInfo.CurrentCulture);
                if (value != null && CustomDisplayText != null)
                {
                    var e = new CustomDisplayTextEventArgs(number, text);
                    CustomDisplayText(this, e);
                    text = e.DisplayText;
                }
                Text = text;
            }
        }

        /// <summary>Gives the text shown for a value; a text that is not a number reads back as no value.</summary>
        public event CustomDisplayTextEventHandler CustomDisplayText;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode != Keys.Up && e.KeyCode != Keys.Down)
                return;
            decimal value = Convert.ToDecimal(EditValue ?? 0m) + (e.KeyCode == Keys.Up ? Properties.Increment : -Properties.Increment);
            // Both limits 0 means unlimited.
            if (Properties.MaxValue > Properties.MinValue)
                value = Math.Max(Properties.MinValue, Math.Min(Properties.MaxValue, value));
            EditValue = value;
            e.Handled = true;
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public decimal Increment { get; set; } = 1m;
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        /// <summary>False keeps the value whole.</summary>
        public bool IsFloatValue { get; set; } = true;
    }
}

namespace DevExpress.Utils.Win
{
    // Nothing of it is called; this keeps the namespace UnitSelectControl's usings name.
    internal static class WinNamespace
    {
    }
}
