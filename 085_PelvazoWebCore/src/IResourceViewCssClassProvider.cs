/*
 * Picks a CSS class string for either a resource or a resource view.
 */
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core
{
    public interface IResourceViewCssClassProvider
    {
        string GetClass(GarmeFen.Core.Resources.Resource resource);
        string GetClass(IResourceView view);
    }
}
