using System;

namespace GarmeFen.Core.Contents;

/// <summary>
/// One installed content version: its data and, when it was installed from a package, its metadata.
/// </summary>
public class InstalledContent
{
    public InstalledContent(InstalledContentId installedContentId, IContentProperties contentData, InstalledContentMetadata installedContentMetadata)
    {
        InstalledContentId = installedContentId;
        ContentData = contentData;
        InstalledContentMetadata = installedContentMetadata;
    }

    public InstalledContentId InstalledContentId { get; }

    public Guid Id => InstalledContentId.Value;

    public IContentProperties ContentData { get; }

    public InstalledContentMetadata InstalledContentMetadata { get; }
}
