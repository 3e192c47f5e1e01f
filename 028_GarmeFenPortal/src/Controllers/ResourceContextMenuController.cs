/*
 * Serves the portal's resource context menu. It reports which actions a selection of resources
 * allows, and it deletes, renames and validates names for resources and clears solution info from
 * them. ResourceContextMenuInfo loads properties through the insecure resource service and fills
 * the selection-wide fields for any non-empty selection. It fills the single-resource fields only
 * when SingleOrDefaultIfMore yields a resource. Each action that changes data loads resources
 * through the user resource service and wraps every repository save or delete in a
 * userActionLogger scope. PermissionActions is a static table that all requests share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Uniques;
using GarmeFen.Licensing;
using GarmeFen.Portal.Helpers;
using GarmeFen.Presentation;
using GarmeFen.Resources;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.SchemaRemapping;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class ResourceContextMenuController : Controller
    {
        // Keep fields private so can be accessed from within rather than have autwowired members be available outside
        private readonly IResourceUrlResolver resourceUrlResolver;
        private readonly IUserResourceService resourceService;
        private readonly IInsecureResourceService insecureResourceService;
        private readonly ISecurityService securityService;
        private readonly IUserProvider currentUser;
        private readonly IResourceTypeInfoManager resourceTypeInfoManager;
        private readonly IResourceRepository resourceRepository;
        private readonly IFavoritesRepository favoritesRepository;
        private readonly IUserActionLogger userActionLogger;
        private readonly IDeleteResourceMessageFactory messageFactory;
        private readonly IResourceNameValidator resourceNameValidator;
        private readonly IConsumerViewCompatibility consumerViewCompatibility;
        private readonly IResourcePathFactory resourcePathFactory;
        private readonly Organization organization;
        private readonly IResourceReferenceViewModelFactory resourceReferenceViewModelFactory;
        private readonly IDownloadOptionItemProvider downloadOptionItemProvider;
        private readonly IResourceAncestryService resourceAncestry;
        private readonly ILicensedFeaturesProvider licensedFeaturesProvider;
        private readonly ISolutionContentInfoCleaner solutionInfoCleaner;
        /// <summary>
        /// Lists each permission name sent to the client, paired with the selector that picks its
        /// constraint from a type's PermissionRequirements. PermissionsMap turns each entry into
        /// one boolean keyed by Name, so adding an entry adds a key to the client map.
        /// </summary>
        private static readonly PermissionAction[] PermissionActions =
        [
            new PermissionAction("ManageResources", r => r.ManageResources),
            new PermissionAction("ManageSecurity", r => r.ManageSecurity),
            new PermissionAction("Distribute", r => r.Distribute),
            new PermissionAction("Import", r => r.Import),
        ];

        /// <summary>
        /// Every dependency except solutionInfoCleaner is annotated NotNull. The constructor stores
        /// them as given, without checks.
        /// </summary>
        public ResourceContextMenuController(
            [NotNull] IResourceUrlResolver resourceUrlResolver,
            [NotNull] IUserResourceService resourceService,
            [NotNull] IInsecureResourceService insecureResourceService,
            [NotNull] ISecurityService securityService,
            [NotNull] IUserProvider currentUser,
            [NotNull] IResourceTypeInfoManager resourceTypeInfoManager,
            [NotNull] IResourceRepository resourceRepository,
            [NotNull] IFavoritesRepository favoritesRepository,
            [NotNull] IUserActionLogger userActionLogger,
            [NotNull] IDeleteResourceMessageFactory messageFactory,
            [NotNull] IResourceNameValidator resourceNameValidator,
            [NotNull] IConsumerViewCompatibility consumerViewCompatibility,
            [NotNull] IResourcePathFactory resourcePathFactory,
            [NotNull] Organization organization,
            [NotNull] IResourceReferenceViewModelFactory resourceReferenceViewModelFactory,
            [NotNull] IDownloadOptionItemProvider downloadOptionItemProvider,
            [NotNull] IResourceAncestryService resourceAncestry,
            [NotNull] ILicensedFeaturesProvider licensedFeaturesProvider,
            ISolutionContentInfoCleaner solutionInfoCleaner)
        {
            this.resourceUrlResolver = resourceUrlResolver;
            this.resourceService = resourceService;
            this.insecureResourceService = insecureResourceService;
            this.securityService = securityService;
            this.currentUser = currentUser;
            this.resourceTypeInfoManager = resourceTypeInfoManager;
            this.resourceRepository = resourceRepository;
            this.favoritesRepository = favoritesRepository;
            this.userActionLogger = userActionLogger;
            this.messageFactory = messageFactory;
            this.resourceNameValidator = resourceNameValidator;
            this.consumerViewCompatibility = consumerViewCompatibility;
            this.resourcePathFactory = resourcePathFactory;
            this.organization = organization;
            this.resourceReferenceViewModelFactory = resourceReferenceViewModelFactory;
            this.downloadOptionItemProvider = downloadOptionItemProvider;
            this.resourceAncestry = resourceAncestry;
            this.licensedFeaturesProvider = licensedFeaturesProvider;
            this.solutionInfoCleaner = solutionInfoCleaner;
        }

        /// <summary>
        /// Runs under a read lock. Ids that resolve to no properties are dropped by NotNull, so
        /// unknown ids are ignored. If none resolve, the returned info object is left with its
        /// defaults.
        /// </summary>
        [Lock(LockType.Read)]
        public JsonNetResult<ClientResourceContextMenuInfo> ResourceContextMenuInfo(Guid[] resourceIds)
        {
            var resourceContextMenuInfo = new ClientResourceContextMenuInfo();

            var propertiesList = resourceIds
                .Select(id => insecureResourceService.GetResourceProperties(id))
                .NotNull()
                .ToList();

            if (propertiesList.Any())
            {
                PopulateMultiSelectionInfo(resourceContextMenuInfo, propertiesList);
                // Runs after the selection-wide pass and writes into the same info object.
                PopulateSingleSelectionInfo(resourceContextMenuInfo, propertiesList);
            }

            return JsonNetResult.Create(resourceContextMenuInfo);
        }

        [HttpPost]
        public ActionResult Delete(Guid[] resourceIds)
        {
            // The id set lets the filter below skip any resource whose ancestor is also in the
            // request. For example, ids {A, B} where A is B's parent send only A to
            // resourceRepository.Delete. ToList runs every ancestry check before the first delete.
            var resourceIdSet = resourceIds.ToHashSet();

            foreach (var resourceProperties in resourceIds.Select(id => resourceService.GetResourceProperties(id))
                         .NotNull()
                         .Where(r => resourceAncestry.AncestryProperties(r).None(a => resourceIdSet.Contains(a.Id))).ToList())
            {
                // The logger scope encloses the delete, so the action is logged around the
                // repository call.
                using (userActionLogger.Delete(resourceProperties))
                {
                    resourceRepository.Delete(resourceProperties);
                }
            }

            // Runs once, after all deletions in the loop.
            favoritesRepository.CleanupDeleted();

            return new EmptyResult();
        }

        public JsonNetResult<string> DeleteConfirmMessage(Guid[] resourceIds)
        {
            // The count covers each selected resource plus all of its descendants, deduplicated by
            // id. A child selected together with its parent is therefore listed once.
            var deletingList = resourceIds
                .Select(id => resourceService.GetResourceProperties(id))
                .NotNull()
                .SelectMany(r => new[] { r }.Concat(resourceService.SearchDescendantResourceProperties(r.Id)))
                .DistinctBy(r => r.Id)
                .ToList();

            return JsonNetResult.Create(messageFactory.CreateConfirmationMessage(deletingList));
        }

        [HttpPost]
        public ActionResult Rename(Guid resourceId, string newName, string newDescription, string newNotes)
        {
            // If the resource cannot be loaded for write, nothing changes, and the same
            // EmptyResult as on success is returned.
            var resource = resourceService.GetResourceForWrite(resourceId);
            if (resource == null)
            {
                return new EmptyResult();
            }

            // All three fields are set before the single save, so they are stored together in one
            // SaveOrCreate call.
            resource.Name.Value = newName;
            resource.Description.Value = newDescription;
            resource.Notes = newNotes;

            using (userActionLogger.Save(resource))
            {
                resourceRepository.SaveOrCreate(resource);
            }

            return new EmptyResult();
        }

        public JsonNetResult<string> NameValidationMessage(Guid resourceId, string newName)
        {
            // The new name is validated against both the resource and its parent, and ToMessage
            // turns the result into the string returned to the client.
            var resource = resourceService.GetResourceForRead(resourceId);

            return JsonNetResult.Create(resourceNameValidator.Validate(resource, resource.Parent, newName).ToMessage());
        }

        private void PopulateMultiSelectionInfo(ClientResourceContextMenuInfo resourceContextMenuInfo, IReadOnlyList<ResourceProperties> propertiesList)
        {
            resourceContextMenuInfo.Permissions = PermissionsMap(propertiesList);
            resourceContextMenuInfo.AreFavorites = AreFavorites(propertiesList);
            resourceContextMenuInfo.CanExport = CanExport(propertiesList);

            // The shared parent is computed once. It is sent to the client and also decides
            // CanBeCutCopied.
            var sharedParentId = GetSharedParentId(propertiesList);
            resourceContextMenuInfo.SharedParentId = sharedParentId;
            resourceContextMenuInfo.CanBeCutCopied = CanBeCutCopied(propertiesList, sharedParentId);
            // True when any selected id is among the organization's root resource ids.
            // RootPropertiesIds re-queries the roots on each access.
            resourceContextMenuInfo.HasRootResources = RootPropertiesIds.Intersect(
                    propertiesList.Select(properties => properties.Id))
                .Any();

            // Distinct CLR types, so each type is tested once for the flags below.
            var resourceTypeList = propertiesList
                .Select(p => resourceTypeInfoManager.GetType(p.ResourceType))
                .Distinct()
                .ToList();
            // Each MayContain flag follows one pattern: a type counts if it implements the
            // relevant interface or if its type info marks it as a container.
            resourceContextMenuInfo.MayContainConnection = resourceTypeList.Any(t =>
                typeof(IRequiresAServerConnection).IsAssignableFrom(t) ||
                typeof(IRequiresAModelServer).IsAssignableFrom(t) ||
                resourceTypeInfoManager.GetTypeInfo(t.Name).IsContainer);
            resourceContextMenuInfo.MayContainSchemaObjects = resourceTypeList.Any(t =>
                typeof(ISchemaObjectContainer).IsAssignableFrom(t) ||
                resourceTypeInfoManager.GetTypeInfo(t.Name).IsContainer);
            resourceContextMenuInfo.MayContainResourceReferences = resourceTypeList.Any(t =>
                typeof(IReferencesContainer).IsAssignableFrom(t) ||
                resourceTypeInfoManager.GetTypeInfo(t.Name).IsContainer);
            resourceContextMenuInfo.MayContainReviewableResources = resourceTypeList.Any(t =>
                typeof(IReviewable).IsAssignableFrom(t) ||
                resourceTypeInfoManager.GetTypeInfo(t.Name).IsContainer);
        }
        
        private bool CanBeCutCopied(IReadOnlyList<ResourceProperties> propertiesList, Guid? sharedParentId)
        {
            // With the restricted-management feature licensed, a user who is not support can never
            // cut or copy, whatever the selection.
            if (!currentUser.User.IsSupport && licensedFeaturesProvider.IsLicensed("Feature.RestrictedResourceManagement"))
            {
                return false;
            }
            // Needs a shared parent and at least one pastable type. For example, items under
            // parents P and Q yield no shared parent, so this returns false.
            return sharedParentId != null && propertiesList.Any(properties => resourceTypeInfoManager.GetTypeInfo(properties.ResourceType).CanBePasted);
        }
        
        private bool CanExport(IReadOnlyList<ResourceProperties> propertiesList)
        {
            // Needs the organization-level Export permission for the current user, and every
            // selected item must be exportable.
            return securityService.CanPerform(organization, OrganizationPermissionAction.Export, currentUser.User) &&
                   propertiesList.All(p => p is not null && CanExport(resourceTypeInfoManager.GetTypeInfo(p.ResourceType)));
        }

        private static bool CanExport(ResourceTypeInfo resourceTypeInfo)
        {
            // With the switch on, IsExportable alone decides.
            if (PortalSwitch.AllowExportPipelines.Enabled) return resourceTypeInfo.IsExportable;

            // With the switch off, the type must also have no allowed container types or be
            // allowed at top level. An exportable type that allows containers but cannot be top
            // level therefore gives false.
            var canBeExported = resourceTypeInfo.AllowedContainerTypes.None() || resourceTypeInfo.CanBeTopLevelResource;

            return resourceTypeInfo.IsExportable && canBeExported;
        }

        /// <summary>
        /// A property, not a cached field, so every read calls the static root lookup again.
        /// </summary>
        private IEnumerable<Guid> RootPropertiesIds =>
            CurrentUserResourceService.Static.GetRootResourceProperties(organization)
                .NotNull()
                .Select(properties => properties.Id);

        private void PopulateSingleSelectionInfo(ClientResourceContextMenuInfo resourceContextMenuInfo, IEnumerable<ResourceProperties> propertiesList)
        {
            // If the single resource cannot be loaded for read, the method returns early and
            // leaves all single-selection fields at their defaults.
            var resourceProperties = propertiesList.SingleOrDefaultIfMore();
            if (resourceProperties is not null)
            {
                var resource = resourceService.GetResourceForRead(resourceProperties.Id);
                if (resource is null)
                {
                    return;
                }
                
                resourceContextMenuInfo.CanChangeSecurity = CanChangeSecurity(resourceProperties);
                resourceContextMenuInfo.CanHaveChildren = resourceTypeInfoManager.GetTypeInfo(resourceProperties.ResourceType).IsContainer;
                resourceContextMenuInfo.ResourceName = resourceProperties.Name.Value;
                resourceContextMenuInfo.Description = resourceProperties.Description.Value;
                resourceContextMenuInfo.Notes = resource?.Notes;
                resourceContextMenuInfo.Path = resourcePathFactory.Create(resourceProperties).EscapedPath;

                // Download options and the viewer URL are both gated on distribute rights. The
                // viewer URL also requires consumer-view support.
                var canDistribute = securityService.CanDistribute(resourceProperties, currentUser.User);
                if (canDistribute)
                {
                    resourceContextMenuInfo.DownloadOptions.AddRange(downloadOptionItemProvider.DownloadItems(resourceProperties));
                }

                if (canDistribute && consumerViewCompatibility.IsSupported(resourceProperties))
                {
                    resourceContextMenuInfo.ViewerUrl =
                        resourceUrlResolver.ConsumerPage(resourceProperties);
                }
            }
        }

        /// <summary>
        /// Uses the same license and support gate as CanBeCutCopied.
        /// </summary>
        private bool CanChangeSecurity(ResourceProperties resourceProperties)
        {
            if (!currentUser.User.IsSupport && licensedFeaturesProvider.IsLicensed("Feature.RestrictedResourceManagement"))
            {
                return false;
            }
            var resource = resourceService.GetResourceForRead(resourceProperties.Id);
            // Security cannot be changed for resources in a personal folder. It also cannot be
            // changed when any ancestor's type owns its child resources.
            return resource is not null && !resource.IsInPersonalFolder() &&
                   resource.AncestryProperties.None(p => resourceTypeInfoManager.GetTypeInfo(p.ResourceType).OwnsChildResources);
        }

        private bool AreFavorites(IEnumerable<ResourceProperties> propertiesList)
        {
            // ToList makes every IsFavorite call before All evaluates. The result is true only if
            // every selected resource is a favorite.
            return propertiesList
                .Select(properties => favoritesRepository.IsFavorite(properties.Id))
                .ToList()
                .All(isFavorite => isFavorite);
        }

        private static Guid? GetSharedParentId(IEnumerable<ResourceProperties> propertiesList)
        {
            // Collects the distinct parent ids of the selection. Siblings under P give P.
            // Guid.Empty from SingleOrDefaultIfMore becomes null below, which makes CanBeCutCopied
            // return false.
            var parentId = propertiesList.ToHashSet(properties => properties.Parent.Id).SingleOrDefaultIfMore();

            return parentId != Guid.Empty ? parentId : null;
        }

        private Dictionary<string, bool> PermissionsMap(IEnumerable<ResourceProperties> propertiesList)
        {
            // Each action maps to true only if every selected resource passes its constraint. One
            // failing resource turns that action off for the whole selection.
            return PermissionActions.ToDictionary(a => a.Name,
                a => propertiesList.All(properties => MatchedPermissionRequirement(properties, a)));
        }

        private bool MatchedPermissionRequirement(ResourceProperties resourceProperties, PermissionAction action)
        {
            // The constraint comes from the resource type's requirements and is then checked for
            // the current user on that specific resource.
            var permissionRequirement = resourceTypeInfoManager.GetTypeInfo(resourceProperties.ResourceType).PermissionRequirements;
            var constraint = action.GetFromRequirements(permissionRequirement);

            return securityService.CanPerform(resourceProperties, constraint, currentUser.User);
        }

        /// <summary>
        /// Pairs a client-facing permission name with the function that extracts its constraint
        /// from PermissionRequirements.
        /// </summary>
        private record PermissionAction(
            string Name,
            Func<PermissionRequirements, IPermissionActionConstraint> GetFromRequirements);

        /// <summary>
        /// The selected ids are loaded for write, and those that fail are dropped. The resources
        /// cleaned are the write-loadable targets of their value references, deduplicated by id and
        /// loaded for write again. Cleaning runs one resource at a time, awaited with the token.
        /// Afterwards every cleaned resource and all its descendants are saved, each inside a
        /// logger scope. View models are returned for the cleaned resources only.
        /// </summary>
        public async Task<JsonNetResult<Pelvazo.Web.Core.Models.ResourceReferenceViewModel[]>> ClearInfoForSolution(
            Guid[] resourceIds,
            CancellationToken cancellationToken = default)
        {
            // Get the resources we need
            var resources = resourceIds
                .Select(resourceService.GetResourceForWrite)
                .NotNull()
                .Select(r => r.Properties)
                .SelectMany(r => insecureResourceService.GetValueReferences(r.Id)
                    .Select(id => resourceService.GetResourceForWrite(id)?.Properties)
                    .NotNull())
                .Select(p => p.Id)
                .DistinctBy(x => x)
                .Select(resourceService.GetResourceForWrite)
                .ToArray();

            // clear solution info
            foreach (var resource in resources)
                await solutionInfoCleaner.Clean(resource, cancellationToken);

            // Save the rsources
            resources
                .SelectMany(Descendants)
                .ToList()
                .ForEach(r =>
                {
                    // Each save gets its own logger scope, matching Rename.
                    using (userActionLogger.Save(r))
                    {
                        resourceRepository.SaveOrCreate(r);
                    }
                });

            // Produce the reference models and return them
            return JsonNetResult.Create(resources.Select(ResourceModel).ToArray());
        }

        /// <summary>
        /// Descendants are loaded for write, and the resource itself is appended last, so it is
        /// saved after its descendants.
        /// </summary>
        private IEnumerable<Resource> Descendants(Resource r)
        {
            return resourceService.SearchDescendantResourceProperties(r.Id)
                .Select(d => resourceService.GetResourceForWrite(d.Id))
                .Append(r);
        }

        /// <summary>
        /// Builds the client reference model from the resource's properties through the injected
        /// factory.
        /// </summary>
        private Pelvazo.Web.Core.Models.ResourceReferenceViewModel ResourceModel(Resource r) => resourceReferenceViewModelFactory.Create(r.Properties);
    }
}
