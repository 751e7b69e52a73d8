using System.Collections.Generic;

namespace DORLATIX.Reflash.definition
{
    /// <summary>
    /// The raw cell values of a tune file's configuration tables, kept beside the image, by table ID
    /// name: a table found here is read and written here instead of in the image.
    /// </summary>
    public class ConfigTableCollection : Dictionary<string, double[,]>
    {
    }
}
