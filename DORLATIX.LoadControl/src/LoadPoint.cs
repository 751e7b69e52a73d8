using System;
using System.Xml.Serialization;


namespace DORLATIX.LoadControl
{
	/// <summary>
	/// Class that hold a set of points that define a custom load test.
	/// </summary>
	[Serializable]
	public class LoadPoint
	{
		/// <summary>
		/// Constructor for the <see cref="LoadPoint"/> class.
		/// </summary>
		public LoadPoint()
		{

		}

		/// <summary>
		/// Constructor for the class that allows the parameters to be set in the constructor.
		/// </summary>
		/// <param name="targetVal">The target value of the load.</param>
		/// <param name="triggerVal">The value of channel X for a given point.</param>
		public LoadPoint(double targetVal, double triggerVal)
		{
			// Constructor takes the target first and the trigger second, the reverse of property
			// order.
			this.TriggerValue = triggerVal;
			this.TargetValue = targetVal;
		}

		/// <summary>
		/// Value of the X channel at which this point's target takes effect, in the stored unit.
		/// </summary>
		public double TriggerValue { get; set; }

		public double TargetValue { get; set; }
	}
}
