/*
 * Puts a unit picker into a DevExpress popup and keeps it in two-way sync with the selected units
 * in UnitsManager. Choosing a unit type loads that type's current unit into the picker. Choosing a
 * unit calls UnitsManager.SelectUnit inside a ChannelManager change batch. Changes made elsewhere
 * in UnitsManager are copied back into the picker when their type matches. Handlers are detached
 * around each programmatic update so that neither direction triggers the other.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Diagnostics;
using DORLATIX.Utils;

namespace DORLATIX.Controls.DevX {
	public class UnitPickerPopupEditor : PopupContainerControl {
		public UnitSelectControl UnitSelect { get; private set; } = new UnitSelectControl();

		public UnitPickerPopupEditor() {
			Size = new Size(329, 292);
			// 
			// unitSelectControl1
			// 
			UnitSelect.Dock = DockStyle.Fill;
			UnitSelect.Location = new Point(0, 0);
			UnitSelect.Name = "unitSelectControl1";
			UnitSelect.SelectedUnit = null;
			UnitSelect.SelectedUnitType = null;
			UnitSelect.Size = new Size(329, 292);
			UnitSelect.TabIndex = 0;
			
			// In the designer the picker is neither added nor filled, but its event handlers are
			// still wired.
			if(!_PackageState.IsDesigner) {
				Controls.Add(UnitSelect);
				UnitSelect.PopulateUnitTypes(null, allowNone: false);
			}

			UnitSelect.SelectedUnitChanged += new EventHandler(this.UnitSelectControl1_SelectedUnitChanged);
			UnitSelect.SelectedUnitTypeChanged += new EventHandler(this.UnitSelectControl1_SelectedUnitTypeChanged);
			Disposed += UnitPickerPopupEditor_Disposed;

			// Paired with the Disposed handler, which removes this subscription.
			UnitsManager.OnSelectedUnitChanged += UnitsManager_OnUnitChanged;
		}

		private void UnitPickerPopupEditor_Disposed(object sender, EventArgs e) {
			UnitsManager.OnSelectedUnitChanged -= this.UnitsManager_OnUnitChanged;
		}

		private void UnitsManager_OnUnitChanged(UnitType unitType, Unit oldUnit, Unit newUnit) {
			// Updates are moved onto the UI thread through Antifreeze before the picker is
			// touched.
			if(Antifreeze.InvokeRequired) {
				Antifreeze.Invoke_Blocking(delegate {
					UnitsManager_OnUnitChanged(unitType, oldUnit, newUnit);
				});
				return;
			}

			if(UnitSelect.SelectedUnitType.HasValue) {
				if(unitType == UnitSelect.SelectedUnitType.Value) {
					// The picker's handler is detached while it is set in code, so this change
					// does not call SelectUnit again.
					UnitSelect.SelectedUnitChanged -= UnitSelectControl1_SelectedUnitChanged;
					UnitSelect.SelectedUnit = newUnit;
					UnitSelect.SelectedUnitChanged += UnitSelectControl1_SelectedUnitChanged;
				}
			}
		}

		private void UnitSelectControl1_SelectedUnitTypeChanged(object sender, EventArgs e) {
			if(UnitSelect.SelectedUnitType.HasValue) {
				// Switching type shows that type's current unit without selecting it again in
				// UnitsManager.
				Unit unit = UnitsManager.GetSelectedUnit(UnitSelect.SelectedUnitType.Value);
				UnitSelect.SelectedUnitChanged -= UnitSelectControl1_SelectedUnitChanged;
				UnitSelect.SelectedUnit = unit;
				UnitSelect.SelectedUnitChanged += UnitSelectControl1_SelectedUnitChanged;
			}
		}

		private void UnitSelectControl1_SelectedUnitChanged(object sender, EventArgs e) {
			if(UnitSelect.SelectedUnit != null) {
				try {
					ChannelManager.BeginChangingChannelList();
					// Detaches the UnitsManager handler so the change made by SelectUnit is not
					// copied back into the picker.
					UnitsManager.OnSelectedUnitChanged -= UnitsManager_OnUnitChanged;
					try {
						UnitsManager.SelectUnit(UnitSelect.SelectedUnit.Id);
					} finally {
						UnitsManager.OnSelectedUnitChanged += UnitsManager_OnUnitChanged;
						// EndChangingChannelList is called and the UnitsManager handler is
						// resubscribed even when SelectUnit throws.
						ChannelManager.EndChangingChannelList();
					}
				} catch(Exception ex) {
					// Failures from SelectUnit or from the channel batch calls are shown to the
					// user and logged, and they are not rethrown.
					XtraMessageBox.Show(this, "An error occurred while changing the selected unit: " + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
					Logger.Log(ex, "Error changing unit selection from Data Center");
				}
			}
		}
	}
}
