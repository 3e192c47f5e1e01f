/*
 * Contract for creating, saving, copying, deleting, replacing and moving Resource objects, in
 * plain and System-prefixed variants. Its ten members match IPersistedResourceRepository one for
 * one. Unlike IResourceRepository, no parameter here has a default, so callers always pass the
 * ResourceRevision to SystemSave and SaveOrCreate.
 */
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
	public interface ILoggingResourceRepository
	{
		void SystemCreate(Resource resource);
		void SystemSave(Resource resource, ResourceRevision revision);
		void Create(Resource resource);
		ResourceOperation SaveOrCreate(Resource resource, ResourceRevision revision);
		RemapResult SaveAs(Resource resource, System.Guid destinationFolderId, string newName, string newDescription);
		void Delete(Resource resource);
		void Delete(ResourceProperties resourceProperties);
		void ReplaceResource(Resource resource, Resource toBeReplaced);
		ResourceOperation SystemSaveOrCreate(Resource resource);
		void SystemMove(Resource resource, Resource parent);
	}
}
