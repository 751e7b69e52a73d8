using DORLATIX.Reflash.data;

namespace DORLATIX.Reflash.definition.configuration
{
    /// <summary>
    /// Edits a group of a definition's calibration tables as one object: CreateCalibration reads
    /// them from a flash document, ApplyCalibration writes the edited object back.
    /// </summary>
    public abstract class ConfigurationAdapter
    {
        /// <summary>The ID name of the table the calibration is shown under.</summary>
        public abstract string PrimaryCalibrationID { get; }

        public abstract object CreateCalibration(FlashDocument doc);

        public abstract void ApplyCalibration(FlashDocument doc, object calibration);
    }
}
