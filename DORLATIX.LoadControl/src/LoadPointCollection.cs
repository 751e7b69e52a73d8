using System;
using System.Collections.Generic;


namespace DORLATIX.LoadControl
{
	/// <summary>
	/// This is a basic collection type meant to store a colleciton of <see cref="LoadPoint"/> objects.
	/// </summary>
	[Serializable]
	public class LoadPointCollection : List<LoadPoint>
	{
		/// <summary>
		/// Creates an empty list.
		/// </summary>
		public LoadPointCollection()
		{

		}
	}
}
