/*
 * Serves the resource explorer's JSON endpoints: the initial tree, child and favorite nodes,
 * searches, file import and ancestor lookup. Most read endpoints pass through to the presenter and
 * wrap its output in a JsonNetResult. Import checks the caller's import right on the destination.
 * It then either stages a .pelvazo package in session for a later import step, or uploads the file
 * as a blob. When a blob's name clashes with an existing resource the caller may manage, the blob
 * waits in session until ResolveBlobConflict is called with the returned key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.FrameworkScripts;
using GarmeFen.Portal.Models.ResourceExplorer;
using GarmeFen.Resources;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Localization;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class ResourceExplorerController : Controller
    {
        private readonly IResourceExplorerPresenter presenter;
        private readonly IUserResourceService userResourceService;
        private readonly IInsecureResourceService insecureResourceService;
        /// <summary>
        /// Per-user session state: Import writes staged uploads here under fresh GUID keys, and
        /// ResolveBlobConflict reads and removes them on a later request.
        /// </summary>
        private readonly HttpSessionStateBase session;
        private readonly ISecurityService securityService;
        private readonly IResourceTypeInfoManager resourceTypeInfoManager;
        private readonly IUserProvider user;
        private readonly IBlobFactory blobFactory;
        private readonly IResourceRepository resourceRepository;
        private readonly IResourceAncestryService resourceAncestryService;

        public ResourceExplorerController(
            IResourceExplorerPresenter presenter,
            IUserResourceService userResourceService,
            IInsecureResourceService insecureResourceService,
            HttpSessionStateBase session,
            ISecurityService securityService,
            IResourceTypeInfoManager resourceTypeInfoManager,
            IUserProvider user,
            IBlobFactory blobFactory,
            IResourceRepository resourceRepository,
            IResourceAncestryService resourceAncestryService)
        {
            this.presenter = presenter;
            this.userResourceService = userResourceService;
            this.insecureResourceService = insecureResourceService;
            this.session = session;
            this.securityService = securityService;
            this.resourceTypeInfoManager = resourceTypeInfoManager;
            this.user = user;
            this.blobFactory = blobFactory;
            this.resourceRepository = resourceRepository;
            this.resourceAncestryService = resourceAncestryService;
        }

        public JsonNetResult<ResourceExplorerIndex> Index()
        {
            // Both lists are materialized once, so the folder lookups below and the response share
            // the same arrays instead of querying the presenter again.
            var publicNodes = presenter.PublicNodes().ToArray();
            var personalFolders = presenter.PersonalFolders().ToArray();
            // If a folder is absent from its list, FirstOrDefault yields null and that folder
            // contributes false.
            var hasPublicResources = GetUserCreatedResources(
                publicNodes.FirstOrDefault(node => node.Resource.ResourceId == presenter.PublicFolderId),
                personalFolders.FirstOrDefault(node => node.Resource.ResourceId == presenter.PersonalFolderId));
            return JsonNetResult.CreateForTypeScript(
                new ResourceExplorerIndex
                {
                    Favorites = presenter.FavoriteNodes(),
                    Public = publicNodes,
                    AllPersonalFolders = personalFolders,
                    PublicFolderId = presenter.PublicFolderId,
                    PersonalFoldersFolderId = presenter.PersonalFoldersFolderId,
                    PersonalFolderId = presenter.PersonalFolderId,
                    HasUserCreatedResources = hasPublicResources
                });
        }

        /// <summary>
        /// True if the public folder has any child not of type MicrosoftModelServerResource, or if
        /// the personal folder has children. A null folder gives a null nullable, which counts as
        /// false. For example, a public folder holding only MicrosoftModelServerResource children
        /// and no personal folder gives false.
        /// </summary>
        static bool GetUserCreatedResources(
            ResourceExplorerNode? publicFolder,
            ResourceExplorerNode? personalFolder)
        {
            var hasPublicResources = publicFolder?.Children.Any(r => r.Resource.ResourceType != "MicrosoftModelServerResource");
            var hasPersonalResources = personalFolder?.Resource.HasChildren;
            return (hasPublicResources.HasValue && hasPublicResources.Value) || (hasPersonalResources.HasValue && hasPersonalResources.Value);
        }

        public JsonNetResult<IEnumerable<ResourceExplorerNode>> FetchChildren(Guid? parentId = null)
        {
            return JsonNetResult.Create(presenter.Children(parentId));
        }

        public JsonNetResult<IEnumerable<ResourceExplorerNode>> Favorites()
        {
            return JsonNetResult.CreateForTypeScript(presenter.FavoriteNodes());
        }

        public JsonNetResult<SearchResult> SearchFlat(
            string searchText,
            IEnumerable<string> resourceTypes,
            IEnumerable<string> tags,
            IEnumerable<Guid> searchRootResourceIds,
            SearchType searchType,
            string filterSearchText = null)
        {
            // A null filter becomes an empty string before reaching the presenter, which also
            // receives a fixed 20.
            return JsonNetResult.CreateForTypeScript(presenter.SearchFlat(searchText, resourceTypes, tags, searchRootResourceIds, searchType, filterSearchText ?? string.Empty, 20));
        }

        public JsonNetResult<IEnumerable<ResourceExplorerNode>> Search(string searchExpression, IEnumerable<Guid> searchRootResourceIds)
        {
            return JsonNetResult.CreateForTypeScript(presenter.Search(searchExpression, searchRootResourceIds));
        }

        /// <summary>
        /// The destination is read through ContextualResourceService, and the current user must be
        /// allowed to import into it, otherwise a permission-denied result is returned and the file
        /// is ignored. The extension test ignores case, so 'Sales.PELVAZO' takes the package import
        /// path while 'notes.txt' becomes a blob.
        /// </summary>
        public JsonNetResult<ResourceExplorerImportResult> Import(Guid destinationResourceId, HttpPostedFileBase file)
        {
            var destinationResource = ContextualResourceService.GetForRead<Resource>(userResourceService, destinationResourceId);
            if (!securityService.CanImport(destinationResource, user.User))
            {
                return JsonNetResult.Create(PermissionDeniedResult(destinationResource));
            }

            var httpFile = new HttpFile(file);
            var result = httpFile.FileName.EndsWith(".pelvazo", StringComparison.OrdinalIgnoreCase)
                ? ImportPelvazoFile(destinationResource, httpFile)
                : UploadBlob(destinationResource, httpFile);
            return JsonNetResult.Create(result);
        }

        private ResourceExplorerImportResult ImportPelvazoFile(Resource destinationResource, HttpFile file)
        {
            // The import's name keeps only the file-name part from Path.GetFileName, dropping any
            // directory portion sent with the upload.
            var reference = new ResourceReference<Import>(new Import(destinationResource, file.Data) { Name = new LocalizableString(Path.GetFileName(file.FileName)) });
            // A new GUID for each upload stops staged imports in one session from overwriting each
            // other; the client gets the key back with OpenImport set.
            var sessionKey = Guid.NewGuid().ToString();
            session[sessionKey] = reference;
            return new ResourceExplorerImportResult
            {
                OpenImport = true,
                SessionKey = sessionKey
            };
        }

        /// <summary>
        /// The blob is built before any check, then an existing resource with the same file name
        /// under the destination is looked up. On a clash, the result is an error if the user
        /// cannot manage that resource, otherwise an overwrite prompt. With no clash, the blob is
        /// stored only if its type may be a child of the destination.
        /// </summary>
        private ResourceExplorerImportResult UploadBlob(Resource destinationResource, HttpFile file)
        {
            var blob = CreateBlob(destinationResource, file);
            var resource = insecureResourceService.GetResourceForRead(destinationResource.Id, file.FileName);
            if (resource is not null)
            {
                if (!securityService.CanManageResources(resource.Properties, user.User))
                {
                    return ResourceExistsError();
                }
                return PromptForOverwrite(blob);
            }

            if (!resourceTypeInfoManager.CanBeChildOf(blob, destinationResource))
            {
                return InvalidResourceTypeError();
            }
            return PersistNewBlob(blob);
        }

        private Blob CreateBlob(Resource destinationResource, HttpFile file)
        {
            var blob = blobFactory.CreateBlob(file);
            blob.Parent = destinationResource;
            return blob;
        }

        /// <summary>
        /// The blob is parked in session, not saved; nothing is written until ResolveBlobConflict
        /// is called with this key and overwrite set to true.
        /// </summary>
        private ResourceExplorerImportResult PromptForOverwrite(Blob blob)
        {
            var sessionKey = Guid.NewGuid().ToString();
            session[sessionKey] = blob;
            return new ResourceExplorerImportResult
            {
                PromptForOverwrite = true,
                SessionKey = sessionKey
            };
        }

        private static ResourceExplorerImportResult ResourceExistsError()
        {
            return new ResourceExplorerImportResult
            {
                ErrorTitle = FolderText.Title_ResourceExists,
                ErrorMessage = FolderText.Label_ResourceWithNameExists
            };
        }

        /// <summary>
        /// An empty result, with every flag false and no error text, is what the client receives
        /// for a completed upload.
        /// </summary>
        private ResourceExplorerImportResult PersistNewBlob(Blob blob)
        {
            resourceRepository.Create(blob);
            return new ResourceExplorerImportResult();
        }

        private static ResourceExplorerImportResult InvalidResourceTypeError()
        {
            return new ResourceExplorerImportResult
            {
                ErrorTitle = CommonText.Error_Error,
                ErrorMessage = FolderText.Message_InvalidResourceType
            };
        }

        /// <summary>
        /// Resolves the destination's type info from its type name and renders that type's Import
        /// permission requirements as text, which is inserted into the localized message.
        /// </summary>
        private ResourceExplorerImportResult PermissionDeniedResult(Resource destinationResource)
        {
            var requirements = resourceTypeInfoManager.GetTypeInfo(resourceTypeInfoManager.GetType(destinationResource.ResourceTypeName))
                .PermissionRequirements;
            var permissionsText = new StringifyPermissionActionConstraintVisitor().Visit(requirements.Import);
            return new ResourceExplorerImportResult
            {
                ErrorTitle = ModalPopupText.MessageBoxTitle_PermissionDenied,
                ErrorMessage = ModalPopupText.MessageText_NoRequiredImportPermissions.FormatLocal(permissionsText)
            };
        }

        /// <summary>
        /// Second step of a blob upload that hit a name clash. The key must still map to a Blob: a
        /// missing entry, or one holding a staged import instead, throws. With overwrite the blob
        /// is saved through SaveOrCreate; otherwise it is dropped.
        /// </summary>
        public void ResolveBlobConflict(string sessionKey, bool overwrite)
        {
            if (session[sessionKey] is not Blob blob)
            {
                throw new InvalidOperationException("Uploaded file no longer in session");
            }
            if (overwrite)
            {
                resourceRepository.SaveOrCreate(blob);
            }
            // The entry is removed whether or not it was saved, so each key works only once; if
            // SaveOrCreate throws, this line is skipped and the blob stays in session.
            session.Remove(sessionKey);
        }

        /// <summary>
        /// Returns the ids of the resource's ancestors from the ancestry service, or an error text
        /// when no properties are found for the id.
        /// </summary>
        public JsonNetResult<ParentIdsResponse> GetParentIds(Guid resourceId)
        {
            var resourceProperties = userResourceService.GetResourceProperties(resourceId);
            if (resourceProperties == null)
            {
                return JsonNetResult.CreateForTypeScript(new ParentIdsResponse { Error = ResourceText.Error_CouldNotFindResource });
            }
            // Select is deferred, so the ancestry is enumerated when the response is serialized
            // rather than here.
            var ancestry = resourceAncestryService.AncestryProperties(resourceProperties).Select(p => p.Id);
            return JsonNetResult.CreateForTypeScript(new ParentIdsResponse { ParentIds = ancestry });
        }
    }
}
