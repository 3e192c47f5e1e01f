using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources.DataSources;

/// <summary>
/// Provides model servers in an organization that are compatible with a resource by its governing permission.
/// </summary>
public interface IModelServerProvider
{
	/// <summary>
	/// Gets all model servers that are compatible with the specified organization and resource
	/// </summary>
	/// <param name="organization">The organization.</param>
	/// <param name="user">The user.</param>
	/// <returns>All available model servers.</returns>
	IEnumerable<ModelServerIdentifier> AvailableModelServers(OrganizationId organization, User user);
}
