using System.Globalization;
using System.IO;
using System.Linq;

namespace DORLATIX.Files.LogFiles
{
    /// <summary>
    /// A log kept as comma-separated text: one "Time" column and one column per channel, one row
    /// per sample time.
    /// </summary>
    public class CsvLogfile : BaseLogfile
    {
        protected override void Write(string path)
        {
            var times = Channels.SelectMany(c => c.Times).Distinct().OrderBy(t => t).ToList();
            using (var writer = new StreamWriter(path))
            {
                writer.WriteLine(string.Join(",", new[] { "Time" }.Concat(Channels.Select(c => "\"" + (c.Name ?? c.Id) + "\""))));
                foreach (var time in times)
                {
                    var cells = Channels.Select(c =>
                    {
                        int i = c.Times.IndexOf(time);
                        return i < 0 ? "" : c.Values[i].ToString(CultureInfo.InvariantCulture);
                    });
                    writer.WriteLine(string.Join(",", new[] { time.ToString("o") }.Concat(cells)));
                }
            }
        }
    }
}
