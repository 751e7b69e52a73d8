using System;

namespace DORLATIX.Channels.Calculated
{
    /// <summary>
    /// The calculated channels' settings: the correction factor (SAE, STD, ...) power and torque
    /// are corrected with, and the notice of its change.
    /// </summary>
    public static class ChannelCalculatorManager
    {
        private static string correctionFactor = "SAE";

        /// <summary>Raised when CorrectionFactor is set to another one.</summary>
        public static event Action OnCorrectionFactorChanged;

        /// <summary>The name of the correction factor in use.</summary>
        public static string CorrectionFactor
        {
            get { return correctionFactor; }
            set
            {
                if (value == correctionFactor)
                    return;
                correctionFactor = value;
                OnCorrectionFactorChanged?.Invoke();
            }
        }

        public static string GetCorrectionFactorString()
        {
            return CorrectionFactor;
        }
    }
}
