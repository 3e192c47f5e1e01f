/*
 * Exposes current versions keyed by string, the types needing upgrade, and a parameterless
 * SaveSnapshot.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IResourceSchemaVersions
	{
		IReadOnlyCollection<ResourceTypeToUpgrade> ResourceTypesToUpgrade { get; }
		IReadOnlyDictionary<string, System.Version> Current { get; }
		void SaveSnapshot();
	}
}
