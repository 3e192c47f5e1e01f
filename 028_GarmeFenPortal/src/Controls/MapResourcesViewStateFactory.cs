/*
 * Builds a MapResourcesViewState for a set of selected resources. The selection is expanded to the
 * selected resources plus the descendants found for the current user. Anything the user may not
 * manage is dropped, and the remaining ids go to a SpecificResourcesReferencesProvider. The view
 * state gets a fresh key but is returned unsaved.
 */
namespace GarmeFen.Portal.Controls;

using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.Resolutions;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Resources;

[InstancePerDependency(As = new[] { typeof(IMapResourcesViewStateFactory) })]
public class MapResourcesViewStateFactory : IMapResourcesViewStateFactory
{
	private readonly SpecificResourcesReferencesProviderFactory _specificResourcesReferencesProviderFactory;
	private readonly ISecureResourceService _resourceService;
	private readonly IInsecureResourceService _systemUserResourceService;
	private readonly ISecurityService _securityService;
	private readonly IUserProvider _userProvider;

	public MapResourcesViewStateFactory(SpecificResourcesReferencesProviderFactory specificResourcesReferencesProviderFactory, ISecureResourceService resourceService, IInsecureResourceService systemUserResourceService, ISecurityService securityService, IUserProvider userProvider)
	{
		_specificResourcesReferencesProviderFactory = specificResourcesReferencesProviderFactory;
		_resourceService = resourceService;
		_systemUserResourceService = systemUserResourceService;
		_securityService = securityService;
		_userProvider = userProvider;
	}

	public IViewState Create(IEnumerable<Guid> resourceIds)
	{
		var viewStateKey = ViewStateKey.Generate();
		// ToList materializes the ids once, because the query below enumerates them twice.
		var referencesProvider = _specificResourcesReferencesProviderFactory.Create(SelectedResourceIdsAndDescendants(resourceIds.ToList()));

		return new MapResourcesViewState(viewStateKey, referencesProvider);
	}

	private IReadOnlyList<Guid> SelectedResourceIdsAndDescendants(IReadOnlyList<Guid> resourceIds)
	{
		// Descendants are searched as the current user. The selected resources themselves are read
		// through the system-user service, and NotNull drops ids that return nothing. The manage
		// check then decides. Example: selecting A and B, where A has child C, gives A, B and C
		// after DistinctBy, then only those the user can manage.
		return
			resourceIds
				.SelectMany(id =>
					_resourceService.SearchDescendantResourceProperties(id, _userProvider.User))
				.Concat(resourceIds.Select(id =>
					_systemUserResourceService.GetResourceProperties(id)))
				.NotNull()
				.DistinctBy(properties => properties.Id)
				.Where(properties => _securityService.CanManageResources(properties, _userProvider.User))
				.Select(properties => properties.Id).ToList();
	}
}
