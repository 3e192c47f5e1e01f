/*
 * Contract for installing content versions from metadata plus binary data, and for listing,
 * reading and uninstalling installed content.
 */
using System.Collections.Generic;
using GalveDor.Core.ContentModels.V2;

namespace GarmeFen.Core.Contents;

public interface IContentRepository
{
    /// <summary>
    /// Returns the InstalledContentId that GetInstalledContent and UninstallContent accept.
    /// </summary>
    InstalledContentId InstallContentVersion(ContentMetadata contentMetadataJson, ContentVersionMetadata versionMetadataJson, byte[] contentBinaryData);
    IEnumerable<InstalledContent> GetInstalledContents(string typeName);
    InstalledContent GetInstalledContent(InstalledContentId installedContentId);
    IEnumerable<InstalledContentMetadata> GetAllInstalledContentMetadata();
    /// <summary>
    /// Finds metadata by type name, content key and version string together.
    /// </summary>
    InstalledContentMetadata GetInstalledContentMetadata(string typeName, string contentKey, string version);
    void UninstallContent(InstalledContentId installedContentId);
}
