/*
 * Declares a judge that decides, from resource properties, whether a resource is visible and
 * whether its descendants are hidden.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Resources
{
    [RegisterAllImplementations]
    public interface IResourceVisibilityJudge
    {
        bool IsVisible(ResourceProperties resourceProperties);
        bool ShouldHideDescendants(ResourceProperties properties);
    }
}
