using System.Drawing;
using System.Resources;

namespace DORLATIX.Devices.PV12.Properties
{
    /// <summary>
    /// The library's pictures, read by name from its Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager resources = new ResourceManager("DORLATIX.Devices.PV12.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap pc_cx_icon48 => (Bitmap)resources.GetObject("pc_cx_icon48");
    }
}
