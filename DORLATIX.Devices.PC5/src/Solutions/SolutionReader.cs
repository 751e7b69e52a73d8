/*
 * Returns a new, empty Solution for any device without reading anything from it.
 */
using DORLATIX.Devices.Solutions;
using DORLATIX.Devices.PC5.Solutions;

namespace DORLATIX.Devices.PC5.Solutions
{
	public static class SolutionReader
	{
		public static Solution Read(BaseDevice device)
		{
			Solution solution = new Solution();
			
			return solution;
		}
	}
}
