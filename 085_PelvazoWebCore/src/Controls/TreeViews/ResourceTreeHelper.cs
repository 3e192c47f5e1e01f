using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core.Controls.TreeViews
{
    /// <summary>
    /// What the resource explorers' strategies share: a resource's node, and the current user's favourites.
    /// </summary>
    public class ResourceTreeHelper
    {
        private readonly IInsecureResourceService _insecureResourceService;

        public ResourceTreeHelper(IInsecureResourceService insecureResourceService)
        {
            _insecureResourceService = insecureResourceService;
        }

        /// <summary>
        /// The resource's node, under the resource's id, with the icon of its type's view; a resource without children
        /// is populated already.
        /// </summary>
        public ResourceTreeNode CreateExplorerTreeNode(ResourceProperties properties, IResourceBlobUrlResolver resourceBlobUrlResolver, IResourceViewIndex resourceViewIndex)
        {
            var resourceView = resourceViewIndex[ResourceTypeManager.GetResourceType(properties.ResourceType).Name];

            return new ResourceTreeNode
            {
                Text = properties.Name.Value,
                NodeId = properties.Id.ToString(),
                ToolTip = properties.Description.Value,
                ImageContentPath = resourceView.IconPath(properties),
                ResourceId = properties.Id.ToString(),
                ResourceType = properties.ResourceType,
                DefaultCultureName = properties.Name.DefaultCultureValue,
                LocalizedResourceTypeName = ResourceTypeManager.GetLocalizedResourceTypeName(properties.ResourceType),
                Populated = !properties.HasChildren
            };
        }

        /// <summary>The current user's favourites in the current organization; a favourite whose resource is gone is left out.</summary>
        public IEnumerable<ResourceProperties> GetFavoritesProperties()
        {
            return User.CurrentUser.Profile
                       .GetOptions(Organization.Current.TypedId)
                       .Favorites
                       .Select(favorite => _insecureResourceService.GetResourceProperties(favorite.Id))
                       .Where(properties => properties != null);
        }
    }
}
