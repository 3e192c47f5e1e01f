/*
 * Declares a filter that decides whether a resource selection item is offered as a new resource
 * type.
 */
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Resources
{
    [RegisterAllImplementations]
    public interface IAvailableNewResourceTypeFilter
    {
        bool IsAvailableResourceType(IResourceSelectionItem resourceSelection);
    }
}
