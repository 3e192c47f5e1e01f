using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Web.Core.Resources
{
    public static class ResourceViewIndexExtensions
    {
        /// <summary>
        /// The selection items (the kinds of resource a user picks from) of every registered view; a view with none
        /// adds nothing.
        /// </summary>
        public static IEnumerable<IResourceSelectionItem> ResourceSelectionItems(this IResourceViewIndex resourceViewIndex) =>
            resourceViewIndex.Values.SelectMany(view => view.ResourceSelectionItems ?? Enumerable.Empty<IResourceSelectionItem>());
    }
}
