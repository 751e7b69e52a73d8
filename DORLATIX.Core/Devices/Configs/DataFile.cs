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

        /// <summary>The assembly-qualified type name of the device the file belongs to.</summary>
        public string DeviceName { get; set; }

        /// <summary>The sections by name, in the order they were added (a snapshot).</summary>
        public Dictionary<string, IConfiguration> Configurations
        {
            get
            {
                var result = new Dictionary<string, IConfiguration>();
                foreach (Configuration configuration in configurations)
                    result[configuration.DisplayName] = configuration;
                return result;
            }
        }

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

        public Configuration GetConfigurationByType(Type type)
        {
            return configurations.FirstOrDefault(type.IsInstanceOfType);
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
            var copy = new DataFile { DeviceName = DeviceName };
            foreach (Configuration configuration in configurations)
                copy.configurations.Add(configuration.CloneConfiguration());
            return copy;
        }
    }
}
