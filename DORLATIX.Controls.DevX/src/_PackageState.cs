/*
 * Holds a static, settable IsDesigner flag that starts as true.
 */
namespace DORLATIX.Controls.DevX
{
    public static class _PackageState
    {
        public static bool IsDesigner { get; set; } = true;
    }
}
