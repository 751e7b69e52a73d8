// Stand-in for the DevExpress gauges library (not served here): namespaces the callers import without using a type from them.
namespace DevExpress.XtraGauges.Core.Style
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraGauges.Core.State
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraGauges.Core.Editors
{
    internal static class NamespaceMarker { }
}
