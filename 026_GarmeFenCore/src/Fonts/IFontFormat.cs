/*
 * One font format: an id, a data stream, a format name and a MIME type.
 */
using System.IO;

namespace GarmeFen.Core.Fonts;

public interface IFontFormat
{
    string Id { get; }
    Stream DataStream { get; }
    string Format { get; }
    string MimeType { get; }
}
