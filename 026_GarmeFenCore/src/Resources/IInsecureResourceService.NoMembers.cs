/*
 * Combines the properties provider and contextual resource service contracts without adding
 * members.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources;

public interface IInsecureResourceService : IResourcePropertiesProvider, IContextualResourceService
{
}
