/*
 * Main repository contract with the same ten members as ILoggingResourceRepository and
 * IPersistedResourceRepository. Here SystemSave and SaveOrCreate default the revision to
 * ResourceRevision.CreateNew, so callers can omit it, and SystemMove marks its parent CanBeNull,
 * so passing null is allowed by contract.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using System;

namespace GarmeFen.Core.Resources
{
	public interface IResourceRepository
	{
		void SystemCreate(Resource resource);
		void SystemSave(Resource resource, ResourceRevision revision = ResourceRevision.CreateNew);
		void Create(Resource resource);
		ResourceOperation SaveOrCreate(Resource resource, ResourceRevision revision = ResourceRevision.CreateNew);
		RemapResult SaveAs(Resource resource, Guid destinationFolderId, string newName, string newDescription);
		void Delete(Resource resource);
		void Delete(ResourceProperties resourceProperties);
		void ReplaceResource(Resource resource, Resource toBeReplaced);
        ResourceOperation SystemSaveOrCreate(Resource resource);
        void SystemMove(Resource resource, [CanBeNull] Resource parent);
    }
}
