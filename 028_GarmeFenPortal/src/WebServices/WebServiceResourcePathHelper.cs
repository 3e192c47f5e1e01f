/*
 * Turns slash-separated resource paths into resource ids and folder chains for web services.
 * ParseResourcePath resolves a path against the current organization and returns Guid.Empty when
 * nothing matches. CreateFolderIfNotExists reads the first segment as an organization name and the
 * second as that organization's public or personal-folders root. It then walks the remaining
 * segments and finds or creates each folder beneath the previous one, with that organization set
 * as current.
 */
namespace GarmeFen.Portal.WebServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Resources;
    using GarmeFen.Core.Persistence.SearchFilters;
    using GarmeFen.Core.Resources;
    using GarmeFen.Core.Security;
    using Pelvazo.Web.Core.Resources;
    using Pelvazo.Text;

    public static class WebServiceResourcePathHelper
    {
        public static Guid ParseResourcePath(string path)
        {
            Guid? result = OptionalOrganizationResourcePathLoader.Instance.ResolvePath(path, Organization.Current);
            // An unresolved path maps to Guid.Empty, which callers test for instead of checking
            // for null.
            return result.HasValue ? result.GetValueOrDefault() : Guid.Empty;
        }

        /// <summary>
        /// For a path of the form org/root/A/B, A is found or created under root and B under A, and
        /// B is returned. With only org/root, the loop does nothing and the root itself is
        /// returned; the as cast yields null if the final resource is not a Folder.
        /// </summary>
        public static Folder CreateFolderIfNotExists(IResourceRepository resourceRepository, string folderPath)
        {
            if (folderPath.IsNullOrEmpty())
                throw new ArgumentNullException("folderPath");

            var elements = folderPath.Split("/");

            var org = Organization.GetOrganization(elements[0]);

            if (org == null)
            {
                throw new SecurityException("Organization '" + elements[0] + "' not found ",
                                            CoreResourceText.UnableToFindOrganization0.FormatWith(elements[0]));
            }

            // The organization override is undone on dispose, so the lookups and creations below
            // run against org, and the previous current organization comes back even on failure.
            using (Organization.OverrideCurrent(org))
            {
                // This allows for both public folders and personal folders to be root
                Resource parentResource = GetParentFolderToPublicOrPersonal(elements[1], org);

                // Personal or public is root, so we don't care about it
                foreach (string s in elements.Skip(2))
                {
                    parentResource = CreateFolderIfDoesNotExist(resourceRepository, parentResource, s);
                }

                return parentResource as Folder;
            }
        }

        /// <summary>
        /// Names are compared with exact, case-sensitive string equality against the public folder
        /// first, then the personal-folders folder; any other name throws.
        /// </summary>
        static Resource GetParentFolderToPublicOrPersonal(string firstFolderName, Organization org)
        {
            if (firstFolderName == org.PublicFolder.Name.Value)
            {
                return org.PublicFolder;
            }
            else if (firstFolderName == org.PersonalFoldersFolder.Value.Name.Value)
            {
                return org.PersonalFoldersFolder.Value;
            }
            else
            {
                throw new SecurityException("Invalid root folder name: '" + firstFolderName + "'",
                                            CoreResourceText.
                                                RootFolderMustBePublicOrPersonalFoldersEGDefaultOrganization);
            }
        }

        /// <summary>
        /// Searches only direct children of parentResource by name, restricted to folders, and
        /// takes the first match, so among duplicates the first one found is reused.
        /// </summary>
        static Resource CreateFolderIfDoesNotExist(IResourceRepository resourceRepository,
                                                            Resource parentResource, string folder)
        {
            Folder result =
                CurrentUserResourceService.Static.SearchChildResources(
                    parentResource.Id, new ResourceNameFilter(folder),
                    new CachedResourceTypeFilter<Folder>()).
                    OfType<Folder>().
                    FirstOrDefault();

            // A missing folder is created with parentResource as its parent and returned at once,
            // so the next segment can nest under it.
            if (result == null)
            {
                result = new Folder(folder) { Parent = parentResource };
                resourceRepository.Create(result);
            }

            return result;
        }
    }
}
