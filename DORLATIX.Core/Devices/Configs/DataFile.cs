using System;
using System.Collections.Generic;
using System.Linq;

namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// A device's configuration data: its sections (configurations), found by name or type.
    /// </summary>
    public class DataFile : ICloneable
    {
        private readonly List<Configuration> configurations = new List<Configuration>();

        public void AddConfiguration(Configuration configuration)
        {
            configurations.Add(configuration);
        }

        public Configuration GetConfigurationByName(string name)
        {
            return configurations.FirstOrDefault(c => c.DisplayName == name);
        }

        public T GetConfigurationByType<T>() where T : Configuration
        {
            return configurations.OfType<T>().FirstOrDefault();
        }

        /// <summary>Replaces the section of that name; false if the file has none.</summary>
        public bool SetConfigurationByName(Configuration configuration, string name)
        {
            int index = configurations.FindIndex(c => c.DisplayName == name);
            if (index < 0)
                return false;
            configurations[index] = configuration;
            return true;
        }

        /// <summary>A copy whose sections are copies, so editing one file leaves the other as it was.</summary>
        public object Clone()
        {
            var copy = new DataFile();
            foreach (Configuration configuration in configurations)
                copy.configurations.Add(configuration.CloneConfiguration());
            return copy;
        }
    }
}
