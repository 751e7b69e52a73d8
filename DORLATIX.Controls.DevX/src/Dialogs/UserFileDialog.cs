/*
 * Supplies file preview loaders for UserFileDialog. Each loader lists lowercase extensions, which
 * the dialog compares with a file's lowercased extension. Each also gives the type, notes and
 * version strings shown in the dialog's list columns.
 */
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Linq;

using DORLATIX.DevicePortal;

namespace DORLATIX.Controls.DevX.Dialogs
{
    public partial class UserFileDialog : Form
    {
    }

    public class BinaryFileLoader : IFilePreviewLoader
    {
        public string[] Extensions => new[] { ".bin", ".srec" };

        public string GetNotes(FileInfo info)
        {
            return "";
        }

        public string GetType(FileInfo info)
        {
            return "Binary Image";
        }

        public string GetVersion(FileInfo info)
        {
            return "";
        }
    }

    class TestPreviewLoader : IFilePreviewLoader
    {
        public string[] Extensions { get => new[] { ".txt" }; }

        public string GetNotes(FileInfo info)
        {
            var noteStr = "";

            // The whole file is read just to take its first line as the note; an empty file gives
            // empty notes.
            var lines = File.ReadLines(info.FullName).ToArray();
            if (lines != null && lines.Length > 0)
            {
                noteStr = lines[0];
            }
            return noteStr;
        }

        public string GetType(FileInfo info)
        {
            return "Text";
        }

        public string GetVersion(FileInfo info)
        {
            return "128";
        }
    }
}
