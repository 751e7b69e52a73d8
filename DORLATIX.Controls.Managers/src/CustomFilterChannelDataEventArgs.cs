/*
 * Event data that pairs a channel identifier with its sample list; both are fixed by the
 * constructor because the setters are private.
 */
using System;
using System.Collections.Generic;
using DORLATIX.Channels;

namespace DORLATIX.Controls.Managers {
    public class CustomFilterChannelDataEventArgs : EventArgs {
        public ChannelID Id { get; private set; }
        public List<Sample> Samples { get; private set; }

        public CustomFilterChannelDataEventArgs(ChannelID id, List<Sample> samples) {
            Id = id;
            Samples = samples;
        }
    }
}
