using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORLATIX.Channels;
using Newtonsoft.Json;

namespace DORLATIX.Files.AxisTemplate
{
    /// <summary>
    /// The axis templates kept per channel, on disk in Documents\AxisTemplates\AxisTemplates.json:
    /// a grid axis (its breakpoints) and a graph axis (its min and max). A template belongs to the
    /// channel whatever file its samples come from.
    /// </summary>
    public static class AxisTemplateManager
    {
        private class Template
        {
            public ChannelID Channel { get; set; }
            public float[] GridAxis { get; set; }
            public double GraphMin { get; set; } = double.MaxValue;
            public double GraphMax { get; set; } = double.MinValue;
        }

        private static readonly object sync = new object();
        private static List<Template> templates;

        /// <summary>Raised after a channel's grid axis was set.</summary>
        public static event Action<GridAxisChangedArgs> OnGridAxisTemplateChanged;

        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "AxisTemplates", "AxisTemplates.json");

        /// <summary>The channel's grid axis breakpoints; null when it has none.</summary>
        public static float[] GetGridAxis(ChannelID id)
        {
            lock (sync)
                return Find(id, false)?.GridAxis?.ToArray();
        }

        public static void SetGridAxis(ChannelID id, float[] values)
        {
            lock (sync)
            {
                Find(id, true).GridAxis = values?.ToArray();
                Save();
            }
            OnGridAxisTemplateChanged?.Invoke(new GridAxisChangedArgs(id, values));
        }

        /// <summary>The graph axis minimum; double.MaxValue when none is set.</summary>
        public static double GetGraphAxisMin(ChannelID id)
        {
            lock (sync)
                return Find(id, false)?.GraphMin ?? double.MaxValue;
        }

        /// <summary>The graph axis maximum; double.MinValue when none is set.</summary>
        public static double GetGraphAxisMax(ChannelID id)
        {
            lock (sync)
                return Find(id, false)?.GraphMax ?? double.MinValue;
        }

        public static void SetGraphAxis(ChannelID id, float min, float max)
        {
            lock (sync)
            {
                Template template = Find(id, true);
                template.GraphMin = min;
                template.GraphMax = max;
                Save();
            }
        }

        private static Template Find(ChannelID id, bool create)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));
            if (templates == null)
                templates = Load();
            var channel = new ChannelID(id) { FileIndex = ChannelID.LiveFileIndex };
            Template template = templates.FirstOrDefault(t => t.Channel == channel);
            if (template == null && create)
                templates.Add(template = new Template { Channel = channel });
            return template;
        }

        private static List<Template> Load()
        {
            if (!File.Exists(FilePath))
                return new List<Template>();
            return JsonConvert.DeserializeObject<List<Template>>(File.ReadAllText(FilePath)) ?? new List<Template>();
        }

        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(templates, Formatting.Indented));
        }
    }
}
