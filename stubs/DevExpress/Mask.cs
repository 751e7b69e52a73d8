// Stand-in for the DevExpress UI library (not served here): DevExpress.XtraEditors.Mask input mask settings, which keep the values given.
namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, Numeric, RegEx }

    public class MaskProperties
    {
        public string EditMask { get; set; }
        public MaskType MaskType { get; set; }
    }
}
