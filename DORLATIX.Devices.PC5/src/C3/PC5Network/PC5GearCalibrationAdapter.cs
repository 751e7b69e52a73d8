/*
 * Connects the generic gear configuration workflow to PC5GearCalibrationView, building a view from
 * a flash document and writing its values back.
 */
using System;
using DORLATIX.Reflash.data;
using DORLATIX.Reflash.definition;
using DORLATIX.Reflash.definition.configuration;

namespace DORLATIX.Devices.PC5.C3.PC5Network
{
	public class PC5GearCalibrationAdapter : GearConfigurationAdapter
	{
		#region Overrides

		public override string PrimaryCalibrationID
		{
			get { return "tbl_pc5_speedgear_mode"; }
		}

		/// <summary>
		/// Returns null when the definition lacks the speedgear size table; otherwise the view
		/// comes back with its values already read from the document.
		/// </summary>
		public override Object CreateCalibration(FlashDocument doc)
		{
			// Speedgear is only available for PC5Network
			PC5GearCalibrationView gearCal = null;
			if (doc.Definition.TableDefinitions.ContainsKey("tbl_pc5_cfg_speedgear_size"))
			{
				gearCal = new PC5GearCalibrationView(doc);
				gearCal.CollectValues();
			}

			return gearCal;
		}

		/// <summary>
		/// The calibration must be the view CreateCalibration returned; values are written to the
		/// document that view was built from.
		/// </summary>
		public override void ApplyCalibration(FlashDocument doc, Object calibration)
		{
			PC5GearCalibrationView view = (PC5GearCalibrationView)calibration;
			view.ApplyValues();
		}

		#endregion
	}
}
