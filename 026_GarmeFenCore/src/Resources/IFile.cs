/*
 * Read-only file name, byte content and MIME type.
 */
namespace GarmeFen.Core.Resources
{
    public interface IFile
    {
        string FileName { get; }
        byte[] Data { get; }
        string MimeType { get; }
    }
}
