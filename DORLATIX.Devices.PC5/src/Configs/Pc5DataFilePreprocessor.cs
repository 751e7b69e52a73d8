/*
 * Declares a device-specific data file preprocessor that adds nothing to DataFilePreProcessor.
 */
using DORLATIX.Devices.Configs;

namespace DORLATIX.Devices.PC5.Configs
{
	public class PC5DataFilePreprocessor : DataFilePreProcessor
	{
	}
}
