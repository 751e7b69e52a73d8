namespace DORLATIX.Utils
{
    public static class Extensions
    {
        public static bool IsNan(this float value)
        {
            return float.IsNaN(value);
        }

        /// <summary>string.Format with this text as the format.</summary>
        public static string format(this string text, params object[] args)
        {
            return string.Format(text, args);
        }

        public static bool IsNullOrWhiteSpace(this string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }
    }
}
