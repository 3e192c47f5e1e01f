using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Blobs;

/// <summary>
/// A file resource in a summary: its file name, content hash, icon and download link, with the
/// file's properties as children.
/// </summary>
[UsedInTypeScript]
public class FileNode : ISummaryNode
{
    public FileNode(string fileName, string hash, string iconUrl, string downloadUrl, IEnumerable<ISummaryNode> children)
    {
        FileName = fileName;
        Hash = hash;
        IconUrl = iconUrl;
        DownloadUrl = downloadUrl;
        Children = children;
    }

    public string FileName { get; }
    public string Hash { get; }
    public string IconUrl { get; }
    public string DownloadUrl { get; }

    public IEnumerable<ISummaryNode> Children { get; }

    [CustomTypeScriptType("'fileNode' | 'imageNode'")]
    public virtual string TemplateName => "fileNode";

    public virtual ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        => new FileNode(FileName, Hash, IconUrl, DownloadUrl, children);

    public override string ToString() => GetType().Name + ": " + FileName;
}

/// <summary>
/// An image file: a file node that also carries the image's size in pixels.
/// </summary>
[UsedInTypeScript]
public class ImageNode : FileNode
{
    public ImageNode(string fileName, string hash, string iconUrl, string downloadUrl, int width, int height, IEnumerable<ISummaryNode> children)
        : base(fileName, hash, iconUrl, downloadUrl, children)
    {
        Width = width;
        Height = height;
    }

    public int Width { get; }
    public int Height { get; }

    public override string TemplateName => "imageNode";

    public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        => new ImageNode(FileName, Hash, IconUrl, DownloadUrl, Width, Height, children);
}

/// <summary>
/// A file size in bytes; the value compared is the byte count, the client formats it for display.
/// </summary>
[UsedInTypeScript]
public class FileSizeNode : ValueNode
{
    public FileSizeNode(long size) : base(size.ToString(System.Globalization.CultureInfo.InvariantCulture))
    {
        Size = size;
    }

    public long Size { get; }

    [CustomTypeScriptType("'fileSizeNode'")]
    public override string TemplateName => "fileSizeNode";
}
