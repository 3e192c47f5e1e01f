/*
 * Finds, or creates on demand, a special folder identified by a SpecialFolderId directly under an
 * organization's public folder. Lookup scans the public folder's children for folder properties
 * carrying that id. Creation uses a check, lock, check sequence under a static lock, so concurrent
 * callers in this process create one folder. A new folder takes its caption from the id and gets a
 * numeric suffix if the name clashes with a sibling. When the organization has a root policy, it
 * also gets an admin-only policy override. It is then stored through the system resource
 * repository.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Collections;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Helpers
{
   [SingleInstance(As = new [] { typeof(ISpecialFolderProvider) })]
   public class SpecialFolderProvider : ISpecialFolderProvider
   {
      // Static, so creation is serialised across all instances and all organizations.
      private static readonly object Lock = new object();
      private readonly IPolicyHelper _policyHelper;
      private readonly IInsecureResourceService _insecureResourceService;
      private readonly ISystemResourceRepository _resourceRepository;

      public SpecialFolderProvider(IPolicyHelper policyHelper, IInsecureResourceService insecureResourceService, ISystemResourceRepository resourceRepository)
      {
         _policyHelper = policyHelper;
         _insecureResourceService = insecureResourceService;
         _resourceRepository = resourceRepository;

      }

      public Folder GetOrCreateSpecialFolder(Organization organization, SpecialFolderId folderId)
      {
         // Looking up outside the lock first keeps the common case, where the folder exists, free
         // of locking.
         var folder = AttemptGetSpecialFolder(organization, folderId);
         if (folder == null)
         {
            using (PelvazoLock.Lock(Lock))
            {
               // Checked again inside the lock because another caller may have created the folder
               // between the first check and taking the lock.
               folder = AttemptGetSpecialFolder(organization, folderId);
               if (folder == null)
               {
                  var publicFolder = organization.PublicFolder;
                  // Conflict keys of the existing children let the renamer detect a clash. A
                  // caption already used by a sibling gets a numeric suffix.
                  var siblings = publicFolder.GetChildResourceProperties().ToDictionarySafe(r => r.NameConflictKey);

                  folder = new Folder(SpecialFolderIds.GetCaption(folderId)) { Parent = publicFolder };
                  new SafeResourceRenamer(new NumericSuffixNameConflictFormatter()).RenameOnConflict(folder, siblings.Keys);
                  // Set after renaming. Later lookups match on this id, not on the caption.
                  folder.SpecialFolderId = folderId;
                  // The admin-only override is applied only when the organization has a root
                  // policy; otherwise no policy override is set.
                  if (organization.RootPolicy.HasValue)
                  {
                     _policyHelper.OverrideResourcePolicy(folder, CreateAdminOnlyPolicy(organization));
                  }
                  _resourceRepository.SystemCreate(folder);
               }
            }
         }

         return folder;
      }

      public Folder GetSpecialFolder(Organization organization, SpecialFolderId folderId)
      {
         return AttemptGetSpecialFolder(organization, folderId);
      }

      private Folder AttemptGetSpecialFolder(Organization organization, SpecialFolderId folderId)
      {
         // Returns null when no child has folder properties with this id, or when the matching
         // resource is not a Folder.
         return _insecureResourceService.SearchChildResources(organization.PublicFolder.Id)
            .FirstOrDefault(r => r.Properties.ExtendedProperties.Value is FolderResourceProperties folderProperties && folderProperties.SpecialFolderId == folderId) as Folder;
      }

      private Policy CreateAdminOnlyPolicy(Organization organization)
      {
         return _policyHelper.New(organization);
      }
   }
}
