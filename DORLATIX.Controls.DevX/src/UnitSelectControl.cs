using DevExpress.Data;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DORLATIX.Channels.Units;
using DORLATIX.Devices;
using DORLATIX.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DORLATIX.Controls.DevX
{
    /// <summary>
    /// This is a control consisting of two list boxes, the left list box
    /// will present the user with a list of unit types, and the right list
    /// box will present a list of units based on the selected type.
    /// </summary>
    public partial class UnitSelectControl : XtraUserControl
    {
        bool settingUnit = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UnitSelectControl()
        {
            InitializeComponent();

            // The static UnitsManager event keeps this control reachable until Dispose removes the
            // handler.
            Channels.Units.UnitsManager.OnSelectedUnitChanged += UnitsManager_OnSelectedUnitChanged;
        }

        /// <summary>
        /// Reacts only when the changed unit type is the one selected in the left list, so changes
        /// to other types are ignored.
        /// </summary>
        private void UnitsManager_OnSelectedUnitChanged(UnitType unitType, Unit oldUnit, Unit newUnit)
        {
            ((MethodInvoker)(() =>
            {
                if (this.SelectedUnitType != null)
                {
                    if (unitType == this.SelectedUnitType)
                    {
                        // Detached while the unit is applied, so a UnitsManager change made by
                        // handlers of this control's events cannot re-enter this handler.
                        Channels.Units.UnitsManager.OnSelectedUnitChanged -= UnitsManager_OnSelectedUnitChanged;
                        this.SelectedUnit = newUnit;
                        Channels.Units.UnitsManager.OnSelectedUnitChanged += UnitsManager_OnSelectedUnitChanged;
                    }
                }
            })).AutoBeginInvoke_Async();
        }

        /// <summary>
        /// The UnitType that is selected in the left list box.  Set to null
        /// If nothing is selected.
        /// </summary>
        public UnitType? SelectedUnitType
        {
            get
            {
                UnitType? value = null;
                // The "None" entry is a string rather than a UnitType, so selecting it yields null
                // here.
                if (this.listBoxControlUnitTypes.SelectedValue is UnitType theType)
                {
                    value = theType;
                }
                return value;
            }
            set
            {
                // A null type, or one not in the list, leaves the current selection unchanged.
                int index = this.listBoxControlUnitTypes.Items.IndexOf(value);
                if (index != -1)
                {
                    this.listBoxControlUnitTypes.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Get/Set current unit.
        /// </summary>
        public Unit SelectedUnit
        {
            get
            {
                return this.listBoxControlUnits.SelectedValue as Unit;
            }
            set
            {
                // While this flag is set, the type list handler skips PopulateUnits, because the
                // units are populated below once the type is selected. A null unit, or one whose
                // type is not listed, changes nothing.
                this.settingUnit = true;

                if (value != null)
                {
                    // Only units whose generic type appears in the left list can be selected, so
                    // an AllowedUnitType restriction also limits this setter.
                    int index = this.listBoxControlUnitTypes.Items.IndexOf((UnitType)value.Id.GenericType);
                    if (index != -1)
                    {
                        this.listBoxControlUnitTypes.SelectedIndex = index;

                        // This call is needed because the type handler skipped population while
                        // settingUnit was true.
                        this.PopulateUnits();

                        index = this.listBoxControlUnits.Items.IndexOf(value);
                        if (index != -1)
                        {
                            // Detached so that setting the unit in code does not raise
                            // SelectedUnitChanged; only a user's pick raises it.
                            this.listBoxControlUnits.SelectedValueChanged -= this.listBoxControlUnits_SelectedValueChanged;
                            this.listBoxControlUnits.SelectedIndex = index;
                            this.listBoxControlUnits.SelectedValueChanged += this.listBoxControlUnits_SelectedValueChanged;
                        }
                    }
                }
                this.settingUnit = false;
            }
        }

        /// <summary>
        /// This event is fired when the user selects a new unit
        /// </summary>
        public event EventHandler SelectedUnitChanged;

        /// <summary>
        /// This event is fired when the user selects a unit type.
        /// </summary>
        public event EventHandler SelectedUnitTypeChanged;

        /// <summary>
        /// Clear both list boxes.
        /// </summary>
        public void ClearUnitTypes()
        {
            // AllowedUnitType and AllowNone keep their last values.
            this.listBoxControlUnitTypes.Items.Clear();
            this.listBoxControlUnits.Items.Clear();
        }

        /// <summary>
        /// The unit types that will be allowed for selection.
        /// </summary>
        public UnitType? AllowedUnitType { get; private set; }

        /// <summary>
        /// Whether to include a "None" selection.
        /// </summary>
        public bool AllowNone { get; private set; }

        /// <summary>
        /// Populate the physical unit types.
        /// </summary>
        public void PopulateUnitTypes(UnitType? allowedType = null, bool allowNone = false)
        {
            // Items are appended to whatever the list already holds, and only ClearUnitTypes
            // empties it.
            this.AllowedUnitType = allowedType;
            this.AllowNone = allowNone;

            if (!AllowedUnitType.HasValue)
            {
                this.listBoxControlUnitTypes.AddEnum<UnitType>();
            }
            else
            {
                this.listBoxControlUnitTypes.Items.Add(allowedType.Value);
            }

            if (allowNone)
            {
                // The list sorts ascending, so this entry takes its sorted place rather than the
                // last one. The display text handler leaves it as "None".
                this.listBoxControlUnitTypes.Items.Add("None");
            }
        }

        /// <summary>
        /// This event handler gives the textual label to use for each type.
        /// </summary>
        private void listBoxControlUnitTypes_CustomItemDisplayText(object sender, CustomItemDisplayTextEventArgs e)
        {
            if (e.Item is UnitType ut)
            {
                e.DisplayText = Channels.Units.UnitsManager.GetUnitTypeName(ut);
            }
        }

        /// <summary>
        /// Populate the unit list box based on the currently selected unit type.
        /// </summary>
        private void PopulateUnits()
        {
            this.listBoxControlUnits.Items.Clear();

            // Choosing "None" leaves the unit list empty.
            if (this.listBoxControlUnitTypes.SelectedValue is Channels.Units.UnitType ut)
            {
                Channels.Units.Unit[] units = Channels.Units.UnitsManager.GetUnitsForType(ut);
                this.listBoxControlUnits.Items.AddRange(units);
            }
        }

        /// <summary>
        /// This event handler is fired when the parent of the control changes.
        /// </summary>
        private void UnitSelectControl_ParentChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This event handler assigns text to a unit.
        /// </summary>
        private void listBoxControlUnits_CustomItemDisplayText(object sender, CustomItemDisplayTextEventArgs e)
        {
            Unit item = e.Value as Unit;
            e.DisplayText = UnitsManager.GetUnitName(item.Id);
        }

        /// <summary>
        /// This event handler is fired when the user selects a new unit type.
        /// </summary>
        private void listBoxControlUnitTypes_SelectedValueChanged(object sender, EventArgs e)
        {
            // While SelectedUnit is being set, that setter does the population itself.
            if (!this.settingUnit)
            {
                this.PopulateUnits();
            
                // "None" leaves no unit to pick, so SelectedUnitChanged is raised here instead,
                // and SelectedUnit then returns null.
                if (this.listBoxControlUnitTypes.SelectedValue as string == "None")
                {
                    this.SelectedUnitChanged?.Invoke(sender, EventArgs.Empty);
                }
            }

            // This event is raised even when the type changes through the SelectedUnit setter.
            this.SelectedUnitTypeChanged?.Invoke(sender, EventArgs.Empty);
        }

        /// <summary>
        /// This event handler is fired when the user selects a unit.
        /// </summary>
        private void listBoxControlUnits_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// This event handler is fired when the SelectedValue changes.
        /// </summary>
        private void listBoxControlUnits_SelectedValueChanged(object sender, EventArgs e)
        {
            this.SelectedUnitChanged?.Invoke(sender, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is removed whether or not disposing is true, so the static event drops
            // its reference to this control.
            Channels.Units.UnitsManager.OnSelectedUnitChanged -= UnitsManager_OnSelectedUnitChanged;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
