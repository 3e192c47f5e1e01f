using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.DependencyResolution
{
    /// <summary>
    /// The kinds of resource a user can create: every registered resource view's selection items, in their sort
    /// order (the toolbar's "new" menu and the select-resource popup filter them by display target).
    /// </summary>
    [InstancePerDependency]
    public class AvailableNewResourcesTypeProvider
    {
        private readonly IResourceViewIndex _resourceViews;

        public AvailableNewResourcesTypeProvider(IResourceViewIndex resourceViews)
        {
            _resourceViews = resourceViews;
        }

        public IEnumerable<IResourceSelectionItem> AvailableItems =>
            _resourceViews.Values
                .SelectMany(view => view.ResourceSelectionItems ?? Enumerable.Empty<IResourceSelectionItem>())
                .OrderBy(item => item.SortOrder);
    }
}
