/*
 * Presents a data source's stored blobs to summary code as one stored file, while also indexing
 * every blob by each file extension it maps to.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Resources.SummaryBuilders;

[NoAutomaticRegistration]
public record SummaryFileStreamProvider(IReadOnlyCollection<Blob> AllBlobs) : IStoredFileStreamProvider
{
    /// <summary>
    /// A blob with several type mappings appears under each of its extensions, and an unknown
    /// extension returns an empty sequence.
    /// </summary>
    private readonly ILookup<string, Blob> _blobsByExtension = AllBlobs
        .SelectMany(blob => blob.SupportedTypeMappings.Select(m => (Blob: blob, Extension: m.Extension)))
        .ToLookup(b => b.Extension.Value, b => b.Blob);

    public Blob? Content { get; } = AllBlobs.SingleOrDefaultIfMore();

    public IEnumerable<Blob> GetBlobsForExtension(string extension) => _blobsByExtension[extension];

    bool IStoredFileStreamProvider.HasFile => Content != null;

    string? IStoredFileStreamProvider.FileName => Content?.FileName;

    string? IStoredFileStreamProvider.ContentHash => Content?.Hash;

    /// <summary>
    /// With no content, an empty stream is returned rather than null.
    /// </summary>
    Stream IStoredFileStreamProvider.OpenStream() => new MemoryStream(Content?.BinaryData ?? []);

    bool IStoredFileStreamProvider.AmbiguousFile => AllBlobs.Count > 1;
}
