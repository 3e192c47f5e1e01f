/*
 * Folder-backed content access: get one installed content, list all metadata, uninstall, and
 * convert content properties to binary.
 */
using System.Collections.Generic;
using GarmeFen.Core.Contents;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Initialization;

public interface IFolderBasedContentRepository
{
    InstalledContent GetInstalledContent(InstalledContentId installedContentId);
    IReadOnlyList<InstalledContentMetadata> GetAllInstalledContentMetadata();
    void UninstallContent(InstalledContentId installedContentId);
    /// <summary>
    /// Has the same signature as ITypedContentBuilder.ToContentBinaryData.
    /// </summary>
    byte[] ToContentBinaryData(IContentProperties contentData);
}
