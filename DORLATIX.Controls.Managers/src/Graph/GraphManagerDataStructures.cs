using DORLATIX.Channels;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DORLATIX.Controls.Managers.Graph
{
    /// <summary>
    /// Axis index maps to a per-file dictionary of AxisInfo.
    /// </summary>
    class AxisInfoLookup : Dictionary<int, FileIndexAxisInfoLookupDictionary>
    {

        /// <summary>
        /// This is the default access if nothing is specified.  Returns a FileIndexAxisInfoLookupDictionary
        /// </summary>
        /// <param name="axisIndex"></param>
        /// <returns></returns>
        public FileIndexAxisInfoLookupDictionary this[int axisIndex]
        {
            get
            {
                return base[axisIndex];
            }
            set
            {
                base[axisIndex] = value;
            }
        }

        /// <summary>
        /// This is an overloaded access if the client wants to specify the file index.  Returns an AxisInfo object for the specified axis and file
        /// </summary>
        /// <param name="axisIndex"></param>
        /// <param name="fileIndex"></param>
        /// <returns></returns>
        public AxisInfo this[int axisIndex, byte fileIndex]
        {
            get
            {
                // Throws KeyNotFoundException if either the axis or the file has no entry.
                return this[axisIndex][fileIndex];
            }
            set
            {
                this[axisIndex][fileIndex] = value;
            }
        }

        /// <summary>
        /// Creates the per-file dictionary on first use; adding the same file twice throws.
        /// </summary>
        public void Add(int axisIndex, byte fileIndex, AxisInfo info)
        {
            if(!this.ContainsKey(axisIndex))
            {
                this.Add(axisIndex, new FileIndexAxisInfoLookupDictionary());
            }
            this[axisIndex].Add(fileIndex, info);
        }

        /// <summary>
        /// Returns false if the axis itself has no entry.
        /// </summary>
        public bool KeyExists(int axisIndex, byte fileIndex)
        {
            return this.ContainsKey(axisIndex) && this[axisIndex].ContainsKey(fileIndex);
        }

    }


    /// <summary>
    /// A dictionary that is keyed off by the file index and stores AxisInfo values
    /// </summary>
    class FileIndexAxisInfoLookupDictionary : Dictionary<byte, AxisInfo>
    {

        public AxisInfo this[byte fileIndex]
        {
            get
            {
                return base[fileIndex];
            }
            set
            {
                base[fileIndex] = value;
            }
        }
    }

    class AxisInfo
    {

        /// <summary>
        /// This is the index into the Graph's PEGS Subset Dictionary.  It denotes which value it is in that dictionary.
        /// It can be null because once the axis looses its values then, this may not get reset.  Always check for null or use
        /// the property .HasValue before using this value.
        /// </summary>
        public int? SubsetIndex;
        public Color LineColor;
        private ChannelID _YChannel;
        public ChannelID YChannel
        {
            get
            {
                return _YChannel;
            }
            set
            {
                // The name is looked up when the channel is set, so it can go stale if the channel
                // is renamed later.
                _YChannel = value;
                if (_YChannel != null)
                    YChannelName = ChannelManager.FindChannelName(_YChannel);
                else
                    YChannelName = null;
            }
        }
        private ChannelID _XChannel;
        public ChannelID XChannel
        {
            get
            {
                return _XChannel;
            }
            set
            {
                _XChannel = value;
                if (_XChannel != null)
                    XChannelName = ChannelManager.FindChannelName(_XChannel);
                else
                    XChannelName = null;
            }
        }

        public string XChannelName { get; private set; }
        public string YChannelName { get; private set; }

        /// <summary>
        /// The starting values are the opposite extremes, so the first sample always replaces them.
        /// </summary>
        public double YMax = Double.MinValue;
        public double YMin = Double.MaxValue;
        public double XatYMax = Double.MinValue;
        public double XatYMin = Double.MaxValue;

        /// <summary>
        /// double.MaxValue means no average has been computed.
        /// </summary>
        public double AverageY = Double.MaxValue;
        public double Auc = 0;

    }
}
