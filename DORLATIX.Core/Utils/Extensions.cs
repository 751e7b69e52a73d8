namespace DORLATIX.Utils
{
    public static class Extensions
    {
        public static bool IsNan(this float value)
        {
            return float.IsNaN(value);
        }
    }
}
