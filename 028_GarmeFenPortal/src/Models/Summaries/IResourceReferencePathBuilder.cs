/*
 * Gives a path for a referenced resource, either absolute or as a collapsed path relative to the
 * referencing resource.
 */
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Models.Summaries
{
    public interface IResourceReferencePathBuilder
    {
        string GetAbsolutePath(IResourceReference item);
        string GetCollapsedRelativePath(ResourceProperties referencingResource, IResourceReference item);
    }
}
