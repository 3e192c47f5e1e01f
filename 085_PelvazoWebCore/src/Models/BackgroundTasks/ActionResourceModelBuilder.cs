/*
 * Builds the list of action resources shown for background tasks. It searches the organization's
 * resources for action types and keeps those the security service allows managing. It then sorts
 * them by name and projects each into a BackgroundTaskResourceModel with its icon path. The four
 * services given to the constructor are the only state, so Build can be called any number of
 * times.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Security;
using Pelvazo.Primitives;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Web.Core.Models.BackgroundTasks
{
    public class ActionResourceModelBuilder : IActionResourceModelBuilder
    {
        private readonly IUserResourceService _resourceService;
        private readonly OrganizationId _organizationId;
        private readonly IResourceViewIndex _resourceViewIndex;
        private readonly ISecurityService _securityService;

        /// <summary>
        /// Every dependency is required, and a null argument throws here at construction rather
        /// than later during Build.
        /// </summary>
        public ActionResourceModelBuilder(
            [NotNull] IUserResourceService resourceService,
            [NotNull] OrganizationId organizationId,
            [NotNull] IResourceViewIndex resourceViewIndex,
            [NotNull] ISecurityService securityService)
        {
            if (resourceService == null)
            {
                throw new ArgumentNullException("resourceService");
            }

            if (organizationId == null)
            {
                throw new ArgumentNullException("organizationId");
            }

            if (resourceViewIndex == null)
            {
                throw new ArgumentNullException("resourceViewIndex");
            }

            if (securityService == null)
            {
                throw new ArgumentNullException("securityService");
            }

            _resourceService = resourceService;
            _organizationId = organizationId;
            _resourceViewIndex = resourceViewIndex;
            _securityService = securityService;
        }

        public IEnumerable<BackgroundTaskResourceModel> Build()
        {
            // Where, OrderBy and this Select are deferred, so the security check and icon lookup
            // run when the caller enumerates the result, and again on each enumeration.
            return ActionResources.Select(resource =>
            {
                // The cast cannot fail because ActionResources keeps only resources that are
                // IAction.
                var actionResource = (IAction)resource;

                return new BackgroundTaskResourceModel
                {
                    Id = resource.Id,
                    IconContentPath = IconPath(resource.ResourceTypeName),
                    ResourceName = resource.Name.Value,
                    FolderPath = resource.FolderPath,
                    Triggers = actionResource.TriggerCaptions,
                    IsDisabled = actionResource.Disabled,
                };
            });
        }

        private IEnumerable<Resource> ActionResources
        {
            get
            {
                // The type filter and the is IAction check both restrict the list to actions.
                // CanManageResources then drops any the user may not manage, and ordering by the
                // name value gives an alphabetical list.
                return _resourceService
                    .SearchAllResources(_organizationId, new DerivedResourceTypesFilter<IAction>())
                    .Where(r => r is IAction && _securityService.CanManageResources(r))
                    .OrderBy(r => r.Name.Value);
            }
        }

        private ContentPath IconPath(string resourceTypeName)
        {
            return _resourceViewIndex[resourceTypeName].Safe(v => v.IconPath());
        }
    }
}
