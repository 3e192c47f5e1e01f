/*
 * Looks up the typed content builder that matches a content type name string.
 */
namespace GarmeFen.Core.Contents;

public interface IContentBuilderProvider
{
    ITypedContentBuilder GetBuilder(string type);
}
