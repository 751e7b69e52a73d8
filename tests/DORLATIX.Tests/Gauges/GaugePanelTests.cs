using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using DORLATIX.Channels;
using DORLATIX.Channels.Units;
using DORLATIX.Controls.Gauges;
using DORLATIX.Controls.Gauges.CLGauges;
using Xunit;

namespace DORLATIX.Tests.Gauges
{
    public class GaugePanelTests
    {
        /// <summary>A gauge template as SaveGaugeTemplate writes it, one GaugeSettings per gauge.</summary>
        internal static string Template(params XElement[] gauges)
        {
            string path = Path.Combine(Path.GetTempPath(), "gauges-" + Guid.NewGuid().ToString("N") + ".xml");
            new XDocument(new XElement("GaugeTemplate", gauges)).Save(path);
            return path;
        }

        internal static XElement Gauge(GaugeAddType type, ChannelID channel, string min, string max, float left, float top, float width, float height, params (int color, string range)[] breakpoints) =>
            Gauge(type, channel, min, max, 11, left, top, width, height, breakpoints);

        internal static XElement Gauge(GaugeAddType type, ChannelID channel, string min, string max, int ticks, float left, float top, float width, float height, params (int color, string range)[] breakpoints)
        {
            var settings = new XElement("GaugeSettings");
            if (channel != null)
                settings.Add(new XElement("ChannelID", new XElement("DeviceType", (uint)channel.SourceType), new XElement("Index", channel.SourceIndex),
                    new XElement("ChannelType", (ushort)channel.ChannelType), new XElement("DeviceChannel", channel.SourceChannel)));
            settings.Add(new XElement("GaugeType", (int)type),
                new XElement("GaugeBounds", new XElement("Left", left), new XElement("Top", top), new XElement("Width", width), new XElement("Height", height)),
                new XElement("Title1", "T"), new XElement("Title2"), new XElement("MinValue", min), new XElement("MaxValue", max),
                new XElement("Digits", -1), new XElement("Precision", 0), new XElement("TickCount", ticks), new XElement("PinMinMax", true));
            int i = 1;
            foreach (var (color, range) in breakpoints)
            {
                settings.Add(new XElement("Color" + i, color), new XElement("Range" + i, range));
                i++;
            }
            return settings;
        }

        internal static CLGaugePanel ShowPanel()
        {
            var form = new Form { ClientSize = new Size(800, 600) };
            var panel = new CLGaugePanel { Dock = DockStyle.Fill };
            form.Controls.Add(panel);
            form.Show();
            // A host clears the panel (keeping its indicator lamps) before it loads a layout.
            panel.ClearGauges();
            return panel;
        }

        internal static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 40 && !condition(); i++)
                await Task.Delay(100);
        }

        [Fact]
        public void PanelShowsTheLatestSampleOfEachGaugesChannel()
        {
            var rpm = new ChannelID((SourceTypeID)241, 0, 1);
            ChannelManager.AddAvailableChannel(rpm, new ChannelInfo { SourceName = "Gauge Dyno", Name = "Engine Speed", UnitId = Unit.RPM.rpm });
            string path = Template(Gauge(GaugeAddType.Circular, rpm, "0", "8000", 0.1f, 0.1f, 0.4f, 0.5f));
            Ui.Run(async () =>
            {
                var panel = ShowPanel();
                panel.LoadGaugeTemplate(path);
                var gauge = panel.Gauges.OfType<CLCircularGauge>().Single();

                ChannelManager.AddChannelSample(rpm, new Sample(3500, HighAccuracyTimer.Now));
                await Until(() => gauge.Value.Value == 3500);
                Assert.Equal(3500, gauge.Value.Value);
                Assert.True(ChannelManager.IsActivated(rpm));
            });
        }
    }
}
