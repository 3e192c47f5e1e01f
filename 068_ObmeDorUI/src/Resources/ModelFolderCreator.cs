/*
 * Finds a model folder under a parent resource by its special-folder identifier, or creates, names
 * and saves a new one when the search finds none, and returns the folder either way.
 */
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Resources
{
    public class ModelFolderCreator : IModelFolderCreator
    {
        private readonly IResourceRepository m_resourceRepository;
        private readonly IDescendantModelFoldersProvider m_descendantModelFoldersProvider;
        private readonly Helper.IUniqueResourceNameGenerator m_nameConflictResolver;
        private readonly IOrganizationScopedProfile m_userProfile;

        public ModelFolderCreator(IResourceRepository resourceRepository, IDescendantModelFoldersProvider descendantModelFoldersProvider, Helper.IUniqueResourceNameGenerator nameConflictResolver, IOrganizationScopedProfile userProfile)
        {
            m_resourceRepository=resourceRepository;
            m_descendantModelFoldersProvider=descendantModelFoldersProvider;
            m_nameConflictResolver=nameConflictResolver;
            m_userProfile=userProfile;
        }

        public Folder GetOrCreateModelFolder(Resource parentResource, string intraModelIdentifier, string folderName)
        {
            // The search covers all descendant folders, not only direct children, and takes the
            // first one whose SpecialFolderId matches, so any later matches are ignored.
            var modelFolder=m_descendantModelFoldersProvider.GetDescendantModelFolders(parentResource.Id)
                                                            .FirstOrDefault(f => f.SpecialFolderId==intraModelIdentifier);
            if(modelFolder==null)
            {
                modelFolder=(Folder)Resource.CreateDefault(typeof(Folder), m_userProfile, null);
                ((Resource)modelFolder).Parent=parentResource;
                modelFolder.SpecialFolderId=intraModelIdentifier;
                ((Resource)modelFolder).Name=new LocalizableString(m_nameConflictResolver.GenerateUniqueName(modelFolder, folderName));
                // Only a newly created folder is saved here, and a folder that was found is
                // returned unchanged.
                m_resourceRepository.SaveOrCreate(modelFolder);
            }
            return modelFolder;
        }
    }
}
