using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DORLATIX.Files.LogFiles;

namespace DORLATIX.Channels
{
    /// <summary>
    /// Logged runs opened in the registry: each gets a file index (0-254), and its channels become
    /// available under that index holding the run's samples, timed from the run's start
    /// (DateTime(1,1,1) is the first sample). Also the per-channel sample queries and the edits
    /// (trim, shift) the graphs make on an opened run.
    /// </summary>
    public static partial class ChannelManager
    {
        private class OpenFile
        {
            public string FileName;
            public bool Hidden;
        }

        private static readonly Dictionary<byte, OpenFile> files = new Dictionary<byte, OpenFile>();

        /// <summary>Raised with the file index of a run just opened.</summary>
        public static event Action<byte> FileAdded;

        /// <summary>
        /// Opens a logged run: gives it the lowest free file index (stored in log.FileIndex) and
        /// makes its channels available under that index with their samples. A channel's ID is
        /// read back from its LoggedChannel.Id (as ChannelID.ToString writes it).
        /// </summary>
        public static byte AddFile(BaseLogfile log)
        {
            byte index;
            lock (sync)
            {
                index = 0;
                while (files.ContainsKey(index) || available.Keys.Any(k => k.FileIndex == index))
                {
                    if (index == ChannelID.LiveFileIndex - 1)
                        throw new InvalidOperationException("No free file index.");
                    index++;
                }
                files[index] = new OpenFile { FileName = log.FileName };
                log.FileIndex = index;

                DateTime start = log.Channels.SelectMany(c => c.Times).DefaultIfEmpty(DateTime.MinValue).Min();
                foreach (LoggedChannel logged in log.Channels)
                {
                    ChannelID id = ParseID(logged.Id);
                    id.FileIndex = index;
                    ChannelInfo info = GetChannelInfo(new ChannelID(id) { FileIndex = ChannelID.LiveFileIndex });
                    info = info == null ? new ChannelInfo { Name = logged.Name } : new ChannelInfo(info) { Name = logged.Name ?? info.Name };
                    info.FromFile = true;
                    var channel = new Channel(Copy(id), info);
                    for (int i = 0; i < logged.Times.Count && i < logged.Values.Count; i++)
                        channel.LoggedSamples.Add(new Sample(logged.Values[i], DateTime.MinValue + (logged.Times[i] - start)) { UnitId = info.UnitId });
                    channel.Latest = channel.LoggedSamples.LastOrDefault();
                    available[Copy(id)] = channel;
                }
            }
            FileAdded?.Invoke(index);
            return index;
        }

        /// <summary>Reads an ID written by ChannelID.ToString: "Source[index]:0xCHAN@file".</summary>
        private static ChannelID ParseID(string text)
        {
            int open = text.IndexOf('['), close = text.IndexOf(']'), hex = text.IndexOf(":0x"), at = text.IndexOf('@');
            return new ChannelID(
                (SourceTypeID)Enum.Parse(typeof(SourceTypeID), text.Substring(0, open)),
                byte.Parse(text.Substring(open + 1, close - open - 1)),
                uint.Parse(text.Substring(hex + 3, (at < 0 ? text.Length : at) - hex - 3), NumberStyles.HexNumber),
                ChannelTypeID.Scalar);
        }

        /// <summary>The opened run's file name; null for an index no run has.</summary>
        public static string GetFileNameFromIndex(byte fileIndex)
        {
            lock (sync)
                return files.TryGetValue(fileIndex, out OpenFile file) ? file.FileName : null;
        }

        /// <summary>Whether the user hid the run from the graphs.</summary>
        public static bool GetFileIsHidden(byte fileIndex)
        {
            lock (sync)
                return files.TryGetValue(fileIndex, out OpenFile file) && file.Hidden;
        }

        /// <summary>Selects these runs (the first is the one edits apply to) and tells the listeners.</summary>
        public static void SetSelectedFileIndices(IEnumerable<byte> fileIndexes)
        {
            lock (sync)
            {
                selectedFiles.Clear();
                selectedFiles.AddRange(fileIndexes);
            }
            ChannelSelectionChanged?.Invoke();
        }

        /// <summary>A channel is selected when its run is.</summary>
        public static bool GetChannelIsSelected(ChannelID id)
        {
            lock (sync)
                return id != null && selectedFiles.Contains(id.FileIndex);
        }

        #region Names

        /// <summary>The channel's name (see GetChannelName: its ID written out when nothing names it); null for no channel.</summary>
        public static string FindChannelName(ChannelID id)
        {
            return id == null ? null : GetChannelName(id);
        }

        /// <summary>The name from the channel's info; false (name unchanged) when nothing names the channel.</summary>
        public static bool TryGetChannelName(ChannelID id, ref string name)
        {
            string found = GetChannelInfo(id)?.Name;
            if (found == null)
                return false;
            name = found;
            return true;
        }

        /// <summary>The channel's name, else the name of the supported channel with its source type and number.</summary>
        public static bool TryGetChannelNameWithSupportedFallback(ChannelID id, out string name)
        {
            name = GetChannelInfo(id)?.Name ?? GetSupportedChannelInfo(id)?.Name;
            return name != null;
        }

        #endregion

        #region Samples of a channel

        public static int GetChannelNumSamples(ChannelID id)
        {
            lock (sync)
                return id != null && available.TryGetValue(id, out Channel channel) ? channel.LoggedSamples.Count : 0;
        }

        /// <summary>The index-th logged sample; throws ArgumentException past the end or for a channel that is not available.</summary>
        public static Sample GetChannelSampleAtIndex(ChannelID id, int index)
        {
            lock (sync)
            {
                if (id == null || !available.TryGetValue(id, out Channel channel) || index < 0 || index >= channel.LoggedSamples.Count)
                    throw new ArgumentException("No sample " + index + " for " + id, nameof(index));
                return channel.LoggedSamples[index];
            }
        }

        /// <summary>The highest logged value (selected unit); double.MinValue when there is none.</summary>
        public static double GetChannelMaxSample(ChannelID id)
        {
            return GetAllChannelSamples(id).Where(s => s.IsValid()).Select(s => s.Value).DefaultIfEmpty(double.MinValue).Max();
        }

        /// <summary>The lowest logged value (selected unit); double.MaxValue when there is none.</summary>
        public static double GetChannelMinSample(ChannelID id)
        {
            return GetAllChannelSamples(id).Where(s => s.IsValid()).Select(s => s.Value).DefaultIfEmpty(double.MaxValue).Min();
        }

        /// <summary>
        /// The channel's single value as text (run conditions such as temperature are one value
        /// per run): its first sample in the selected unit, with the channel's precision.
        /// </summary>
        public static string GetChannelSingleValueText(ChannelID id)
        {
            Sample first = GetChannelSampleAtIndex(id, 0);
            int precision = GetChannelInfo(id)?.Precision ?? 2;
            return first.Value.ToString("F" + Math.Max(0, precision));
        }

        #endregion

        #region Edits of an opened run

        /// <summary>Drops every sample of the run's channels taken before the time (seconds from the run's start).</summary>
        public static void RemoveSamplesAllChannelsBeforeMarker(byte fileIndex, double seconds)
        {
            DateTime marker = DateTime.MinValue + TimeSpan.FromSeconds(seconds);
            EditFileSamples(fileIndex, samples => samples.RemoveAll(s => s.Time < marker));
        }

        /// <summary>Drops every sample of the run's channels taken after the time (seconds from the run's start).</summary>
        public static void RemoveSamplesAllChannelsAfterMarker(byte fileIndex, double seconds)
        {
            DateTime marker = DateTime.MinValue + TimeSpan.FromSeconds(seconds);
            EditFileSamples(fileIndex, samples => samples.RemoveAll(s => s.Time > marker));
        }

        /// <summary>
        /// Moves every sample of the run by the seconds given (later when positive). Samples that
        /// would fall before the run's start are dropped.
        /// </summary>
        public static void ShiftSamplesForFile(byte fileIndex, double seconds)
        {
            long ticks = TimeSpan.FromSeconds(seconds).Ticks;
            EditFileSamples(fileIndex, samples =>
            {
                var shifted = samples.Where(s => s.Time.Ticks + ticks >= 0).Select(s =>
                {
                    Sample copy = s.Clone();
                    copy.Time = new DateTime(s.Time.Ticks + ticks);
                    return copy;
                }).ToList();
                samples.Clear();
                samples.AddRange(shifted);
            });
        }

        /// <summary>
        /// Keeps only the samples of the run taken during the given gear-ratio segments (a run
        /// made in one gear), dropping the gear changes between them.
        /// </summary>
        public static void RemoveNotUsedSamplesForSingleGearRatio(byte fileIndex, List<GearRatioSegment> segments)
        {
            EditFileSamples(fileIndex, samples => samples.RemoveAll(s => !segments.Any(seg => s.Time >= seg.minDateTime && s.Time <= seg.maxDateTime)));
        }

        private static void EditFileSamples(byte fileIndex, Action<List<Sample>> edit)
        {
            lock (sync)
            {
                foreach (Channel channel in available.Values.Where(c => c.ID.FileIndex == fileIndex))
                {
                    edit(channel.LoggedSamples);
                    channel.Latest = channel.LoggedSamples.LastOrDefault();
                }
            }
        }

        #endregion
    }
}
