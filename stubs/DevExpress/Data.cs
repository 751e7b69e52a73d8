// Stand-in for the DevExpress UI library (not served here): DevExpress.Data sort order of grid columns.
namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.Data.Filtering
{
    // Nothing of the filter-criteria API is called; this keeps the namespace the suite's usings name.
    internal static class FilteringNamespace
    {
    }
}
