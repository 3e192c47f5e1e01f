/*
 * Narrows the repository contract to its four System-prefixed members; SystemSave defaults the
 * revision to ResourceRevision.CreateNew when callers omit it.
 */
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
	public interface IPersistedSystemResourceRepository
	{
		void SystemCreate(Resource resource);
		void SystemSave(Resource resource, ResourceRevision revision = ResourceRevision.CreateNew);
		ResourceOperation SystemSaveOrCreate(Resource resource);
		void SystemMove(Resource resource, Resource parent);
	}
}
