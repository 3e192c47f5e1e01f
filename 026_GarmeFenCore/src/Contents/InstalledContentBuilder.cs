using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Contents;

/// <summary>
/// Builds installed content from its stored bytes through the builder of its content type.
/// </summary>
[SingleInstance(As = new[] { typeof(IInstalledContentBuilder) })]
public class InstalledContentBuilder : IInstalledContentBuilder
{
    private readonly IContentBuilderProvider _contentBuilderProvider;

    public InstalledContentBuilder(IContentBuilderProvider contentBuilderProvider)
    {
        _contentBuilderProvider = contentBuilderProvider;
    }

    public InstalledContent Build(string type, InstalledContentId installedContentId, byte[] data, InstalledContentMetadata installedContentMetadata)
        => _contentBuilderProvider.GetBuilder(type).Build(installedContentId, data, installedContentMetadata);
}
