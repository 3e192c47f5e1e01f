using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.CubeConfiguration
{
	/// <summary>
	/// An organization's configured cubes on one database (CubeProviderFactory hands it to VirtualCubeProvider);
	/// searched as the current user, so only the cubes that user may read are offered.
	/// </summary>
	public class ConfiguredCubeProvider : IConfiguredCubeProvider
	{
		private readonly Guid _organizationId;

		public ConfiguredCubeProvider(Guid organizationId)
		{
			_organizationId = organizationId;
		}

		public IEnumerable<ResourceReference<ConfiguredCube>> GetConfiguredCubesForDatabase(string databaseName)
		{
			return CurrentUserResourceService.Static
				.SearchAllResources(new OrganizationId(_organizationId), new CachedResourceTypeFilter<ConfiguredCube>())
				.OfType<ConfiguredCube>()
				.Where(c => c.Connection != null && c.Connection.DatabaseName == databaseName)
				.Select(c => new ResourceReference<ConfiguredCube>(c, ResourceReferenceType.Persisted))
				.ToList();
		}
	}
}
