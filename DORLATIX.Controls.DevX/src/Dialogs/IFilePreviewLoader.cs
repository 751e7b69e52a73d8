/*
 * Contract for file preview loaders that report notes, type and version for files with the listed
 * extensions.
 */
using System.IO;

namespace DORLATIX.Controls.DevX.Dialogs
{
    public interface IFilePreviewLoader
    {
        string[] Extensions { get; }

        string GetNotes(FileInfo info);

        string GetType(FileInfo info);

        string GetVersion(FileInfo info);
    }
}
