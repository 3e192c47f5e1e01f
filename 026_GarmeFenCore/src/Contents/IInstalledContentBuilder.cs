/*
 * Builds installed content from a type name, an id, raw bytes and metadata.
 */
namespace GarmeFen.Core.Contents;

public interface IInstalledContentBuilder
{
    InstalledContent Build(string type, InstalledContentId installedContentId, byte[] data, InstalledContentMetadata installedContentMetadata);
}
