using Autofac.AttributeExtensions;
using Autofac.Features.Indexed;

namespace GarmeFen.Core.Contents;

/// <summary>
/// The typed content builder registered under the resource type the content type name stands for.
/// </summary>
[SingleInstance(As = new[] { typeof(IContentBuilderProvider) })]
public class ContentBuilderProvider : IContentBuilderProvider
{
    private readonly IContentTypeProvider _contentTypeProvider;
    private readonly IIndex<System.Type, ITypedContentBuilder> _builders;

    public ContentBuilderProvider(IContentTypeProvider contentTypeProvider, IIndex<System.Type, ITypedContentBuilder> builders)
    {
        _contentTypeProvider = contentTypeProvider;
        _builders = builders;
    }

    public ITypedContentBuilder GetBuilder(string type) => _builders[_contentTypeProvider.GetContentType(type)];
}
