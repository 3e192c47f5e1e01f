/*
 * Creates, per call, a SpecificResourcesReferencesProvider for a fixed list of resource ids,
 * passing along the three services injected into the factory. InstancePerDependency gives each
 * consumer its own factory instance. MapResourcesViewStateFactory calls it with ids it has already
 * filtered down to resources the user can manage.
 */
namespace GarmeFen.Portal.Controls;

using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Portal.Controls.UserControls.Resolutions;

[InstancePerDependency]
public class SpecificResourcesReferencesProviderFactory
{
	private readonly IUserResourceService _resourceService;
	private readonly IResourceTypeInfoManager _resourceTypeInfoManager;
	private readonly ISystemResourceProvider _systemResourceProvider;

	public SpecificResourcesReferencesProviderFactory(IUserResourceService resourceService, IResourceTypeInfoManager resourceTypeInfoManager, ISystemResourceProvider systemResourceProvider)
	{
		_resourceService = resourceService;
		_resourceTypeInfoManager = resourceTypeInfoManager;
		_systemResourceProvider = systemResourceProvider;
	}


	public IReferencesProvider Create(IReadOnlyList<Guid> resourceIds)
	{
		return
			new SpecificResourcesReferencesProvider(resourceIds,_resourceService, _resourceTypeInfoManager, _systemResourceProvider );

	}
}
