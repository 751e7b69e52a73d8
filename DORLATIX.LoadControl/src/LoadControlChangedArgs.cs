using System;

using DORLATIX.Devices.DynoRT.CPU.Commands;

namespace DORLATIX.LoadControl
{
	/// <summary>
	/// Class that contains all of the information on a load control change event.
	/// </summary>
	public class LoadControlChangedArgs : EventArgs
	{
		/// <summary>
		/// The previous set point.
		/// </summary>
		public double PreviousSetPoint1;

		/// <summary>
		/// The previous set point.
		/// </summary>
		public double PreviousSetPoint2;

		/// <summary>
		/// The previous source of the load.
		/// </summary>
		public LoadControlSource PreviousSource;

		/// <summary>
		/// The new set point.
		/// </summary>
		public double SetPoint1;

		/// <summary>
		/// The new set point.
		/// </summary>
		public double SetPoint2;

		/// <summary>
		/// The source of the load.
		/// </summary>
		public LoadControlSource Source;


		/// <summary>
		/// Constructor for the LoadControlChangedArgs class.
		/// </summary>
		/// <param name="source">The source of the loaded value.</param>
		/// <param name="setPoint1">The set point for the load.</param>
		/// <param name="setPoint2">The set point for the load.</param>
		/// <param name="prevSource">The previous source of the load.</param>
		/// <param name="prevSetPoint1">The previous set point for the load.</param>
		/// <param name="prevSetPoint2">The previous set point for the load.</param>
		public LoadControlChangedArgs(LoadControlSource source, double setPoint1,
			double setPoint2, LoadControlSource prevSource, double prevSetPoint1,
			double prevSetPoint2)
		{
			// Both the new and the previous values travel together so a handler can compare the
			// load before and after the change without keeping its own history.
			PreviousSetPoint1 = prevSetPoint1;
			PreviousSetPoint2 = prevSetPoint2;
			PreviousSource = prevSource;
			SetPoint1 = setPoint1;
			SetPoint2 = setPoint2;
			Source = source;
		}
	}
}
