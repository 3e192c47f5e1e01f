/*
 * Repository contract with the same ten members as ILoggingResourceRepository, also with no
 * default arguments, so callers pass every ResourceRevision explicitly.
 */
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
	public interface IPersistedResourceRepository
	{
		void SystemCreate(Resource resource);
		void SystemSave(Resource resource, ResourceRevision revision);
		void Create(Resource resource);
		ResourceOperation SaveOrCreate(Resource resource, ResourceRevision revision);
		/// <summary>
		/// Takes a destination folder id plus a new name and description, and returns a RemapResult
		/// rather than void.
		/// </summary>
		RemapResult SaveAs(Resource resource, System.Guid destinationFolderId, string newName, string newDescription);
		void Delete(Resource resource);
		void Delete(ResourceProperties resourceProperties);
		void ReplaceResource(Resource resource, Resource toBeReplaced);
		ResourceOperation SystemSaveOrCreate(Resource resource);
		void SystemMove(Resource resource, Resource parent);
	}
}
