using System;
using System.Collections.Generic;
using System.IO;
using DORLATIX.Channels;
using DORLATIX.Devices.DynoRT.CPU;
using Newtonsoft.Json;

namespace DORLATIX.Files.LogFiles
{
    /// <summary>
    /// A recorded run: its details (title, vehicle, customer, dyno and drums) and the channel
    /// samples captured from the ChannelManager. Save raises BeforeSave, so a host can fill in
    /// details, and then writes the file in the subclass's format.
    /// </summary>
    public abstract class BaseLogfile
    {
        /// <summary>Raised by Save on the saving thread before anything is written.</summary>
        public static event EventHandler<LogfileEventArgs> BeforeSave;

        public string Title { get; set; }
        public string Notes { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string Year { get; set; }
        public string Customer { get; set; }
        public string Optional { get; set; }

        public string DynoModel { get; set; }
        public string DynoFirmware { get; set; }
        public string DynoSerialNumber { get; set; }
        public string Drum1Serial { get; set; }
        public float Drum1Circumference { get; set; }
        public float Drum1Mass { get; set; }
        public float Drum1RetarderMass { get; set; }
        public float Drum1TireMass { get; set; }
        public int Drum1PickupEventCount { get; set; }
        public string Drum2Serial { get; set; }
        public float Drum2Circumference { get; set; }
        public float Drum2Mass { get; set; }
        public float Drum2RetarderMass { get; set; }
        public float Drum2TireMass { get; set; }
        public int Drum2PickupEventCount { get; set; }
        public bool LinxAvailable { get; set; }
        public DynoRPMSource RpmSource { get; set; }
        public SourceTypeID WBAfrSource { get; set; }

        public string SoftwareVersion { get; set; }
        public bool LoadTestEnabled { get; set; }
        public bool LoadControlUsed { get; set; }
        public bool LoadControlUsedTracked { get; set; }
        public string LoadTestInfo { get; set; }

        /// <summary>Tune compatibilities of the vehicles seen during the run, each once.</summary>
        public HashSet<string> TuneCompats { get; set; } = new HashSet<string>();

        public List<LoggedChannel> Channels { get; set; } = new List<LoggedChannel>();

        /// <summary>Where Save writes the log.</summary>
        [JsonIgnore]
        public string FileName { get; set; }

        /// <summary>The files written when a save is split into parts; null for a single file.</summary>
        [JsonIgnore]
        public List<string> SplitFileNames { get; set; }

        /// <summary>The file index its channels carry in the ChannelManager once opened there (ChannelManager.AddFile).</summary>
        [JsonIgnore]
        public byte FileIndex { get; set; } = ChannelID.LiveFileIndex;

        /// <summary>True for a log read back from disk rather than recorded in this session.</summary>
        [JsonIgnore]
        public bool LoadedFromFile { get; set; }

        /// <summary>
        /// Copies the samples logged in the ChannelManager since logging started, one entry per
        /// available channel that has samples, in each channel's own unit (as AddFile reads them).
        /// </summary>
        public void CaptureChannelData(WriteXMLfileActionType action)
        {
            Channels.Clear();
            foreach (ChannelID id in ChannelManager.GetAvailibleChannelIDs())
            {
                var logged = new LoggedChannel { Id = id.ToString(), Name = ChannelManager.GetAvailableChannel(id)?.Info?.Name };
                foreach (Sample sample in ChannelManager.GetAllChannelSamples(id))
                {
                    logged.Times.Add(sample.Time);
                    logged.Values.Add(sample.UnconvertedValue);
                }
                if (logged.Times.Count > 0)
                    Channels.Add(logged);
            }
        }

        public void Save(string path)
        {
            BeforeSave?.Invoke(this, new LogfileEventArgs(this));
            Write(path);
        }

        protected abstract void Write(string path);
    }
}
