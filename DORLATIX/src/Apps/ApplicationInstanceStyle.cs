/*
 * Enumerates two instance styles for an application: Single and Multiple.
 */
using System;

namespace DORLATIX.Apps
{
	public enum ApplicationInstanceStyle
	{
		Single,
		Multiple
	}
}
