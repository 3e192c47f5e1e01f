/*
 * Declares resource persistence operations: create, save-or-create, save as into another folder,
 * delete, replace and move. System variants sit beside the ordinary ones.
 */
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Resources
{
    public interface ISessionMessengerResourceRepository
    {
        void SystemCreate(Resource resource);
        void SystemSave(Resource resource, ResourceRevision revision);

        void Create(Resource resource);
        /// <summary>
        /// SaveOrCreate returns a ResourceOperation and SaveAs returns a RemapResult, so callers
        /// get the outcome back.
        /// </summary>
        ResourceOperation SaveOrCreate(Resource resource, ResourceRevision revision);
        RemapResult SaveAs(Resource resource, Guid destinationFolderId, string newName, string newDescription);
        void Delete(Resource resource);
        /// <summary>
        /// Delete accepts either a loaded resource or only its properties.
        /// </summary>
        void Delete(ResourceProperties resourceProperties);
        /// <summary>
        /// Deletes toBeReplaced, and sets resource's Guid to toBeReplaced's Guid (if not delayed)
        /// </summary>
        void ReplaceResource(Resource resource, Resource toBeReplaced);
        ResourceOperation SystemSaveOrCreate(Resource resource);
        void SystemMove(Resource resource, Resource parent);
    }
}
