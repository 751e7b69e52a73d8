// Stand-in for the DevExpress UI library (not served here): DevExpress.Utils.Menu, a namespace the graph manager imports without using a type from it.
namespace DevExpress.Utils.Menu
{
    internal static class MenuNamespace
    {
    }
}
