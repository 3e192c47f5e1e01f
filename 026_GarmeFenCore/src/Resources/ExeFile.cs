/*
 * File model for raw executable bytes: ".exe" is appended to the given name, and the MIME type is
 * fixed.
 */
namespace GarmeFen.Core.Resources;

public class ExeFile : IFile
{
    public ExeFile(string fileNameWithoutExtension, byte[] data)
    {
        FileName = fileNameWithoutExtension + ".exe";
        Data = data;
    }

    public string FileName { get; }
    public byte[] Data { get; }
    public string MimeType => "application/x-msdownload";
}
