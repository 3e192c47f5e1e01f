using GalveDor.Core.ContentModels.V2;

namespace GarmeFen.Core.Contents;

/// <summary>
/// What is kept about one installed content version: its id, the content's and the version's metadata.
/// </summary>
public class InstalledContentMetadata
{
    public InstalledContentId InstalledContentId { get; set; }

    public ContentMetadata ContentMetadata { get; set; } = new ContentMetadata();

    public ContentVersionMetadata VersionMetadata { get; set; } = new ContentVersionMetadata();
}
