/*
 * Decides whether a resource type may be offered for creation. Model and model-wizard types are
 * offered only to support users, or to users without design-create permission in the organization.
 * Every other type is always allowed.
 */
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources
{
    public class ModelAvailableNewResourceTypeFilter : IAvailableNewResourceTypeFilter
    {
        private readonly ISecurityService securityService;
        private readonly IOrganization organization;
        private readonly IUserProvider user;

        public ModelAvailableNewResourceTypeFilter(
            ISecurityService securityService,
            IOrganization organization,
            IUserProvider user)
            {
                this.securityService = securityService;
                this.organization = organization;
                this.user = user;
            }

        public bool IsAvailableResourceType(IResourceSelectionItem resourceSelectionItem)
        {

            var resourceType = resourceSelectionItem.ResourceType;

            //also filter the legacy resource
            if (resourceType == typeof(ModelResource) || resourceType == typeof(ModelWizardResource))
            {
                var userIsSupport = GarmeFen.Core.Security.User.IsSupportUser(user.User);
                // Example: a non-support user who can create designs gets false, so these types
                // are hidden from them. A non-support user without that permission still sees
                // them.
                var isAvailable = userIsSupport || !securityService.CanPerform(organization, ResourceDesignPermissionAction.Create, user.User);
                return isAvailable;
            }


            return true;
        }
    }
}
