/*
 * Contract for one content type's builder, converting between content properties, binary data and
 * installed content.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Contents;

[RegisterAllImplementations]
public interface ITypedContentBuilder
{
    InstalledContent Build(IContentProperties contentData);
    /// <summary>
    /// Takes the same inputs as IInstalledContentBuilder.Build, without the type name.
    /// </summary>
    InstalledContent Build(InstalledContentId installedContentId, byte[] data, InstalledContentMetadata installedContentMetadata);
    byte[] ToContentBinaryData(IContentProperties contentData);
    /// <summary>
    /// Takes and returns raw bytes, so upgrading stored binary data needs no built content.
    /// </summary>
    byte[] UpgradeBinary(byte[] data);
}
