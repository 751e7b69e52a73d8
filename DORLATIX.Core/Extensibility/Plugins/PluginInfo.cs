namespace DORLATIX.Extensibility.Plugins
{
    /// <summary>
    /// A plugin's description, read from its attributes, and the plugin object itself.
    /// </summary>
    public class PluginInfo
    {
        public string Name { get; set; }
        public string AbbreviatedName { get; set; }
        public string Company { get; set; }
        public string Description { get; set; }
        public object Instance { get; set; }
    }
}
