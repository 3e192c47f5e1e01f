/*
 * Finds Microsoft model server resources visible to the current user service within an
 * organization. One method returns the resource objects and the other returns only their
 * properties.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;
using Pelvazo.Security;

namespace ObmeDor.UI.Helper;

public class ModelServersProvider : IModelServersProvider
{
    private IUserResourceService _resourceService;
    public ModelServersProvider(IUserResourceService resourceService)
    {
        _resourceService = resourceService;
    }

    public IReadOnlyList<MicrosoftModelServerResource> FindAllVisibleModelServers(OrganizationId organizationId)
    {
        // The filter limits the search to this resource type and types derived from it. OfType
        // then drops any result that is not such a resource.
        var filter = new DerivedResourceTypesFilter(new[] { typeof(MicrosoftModelServerResource) });
        return _resourceService
               .SearchAllVisibleResources(organizationId, new ISearchFilter[] { filter })
               .OfType<MicrosoftModelServerResource>()
               .ToList();
    }

    /// <summary>
    /// Uses the same type filter but returns property records without materializing resource
    /// objects.
    /// </summary>
    public IReadOnlyList<ResourceProperties> FindAllVisibleModelServerProperties(OrganizationId organizationId)
    {
        var filter = new DerivedResourceTypesFilter(new[] { typeof(MicrosoftModelServerResource) });
        return _resourceService
               .SearchAllVisibleResourceProperties(organizationId, new ISearchFilter[] { filter })
               .ToList();
    }
}
