/*
 * Answers client questions about one resource, found by path, by permalink (link id plus slug) or
 * by a stored view state. The answer is a ResourceInfoModel with its type, icon, name, escaped
 * path and flags that come from the user's permissions. Path and permalink lookups go through
 * PersistedResourceInfo, which also adds a version stamp made from the resource's own row version
 * and those of the persisted resources it depends on. View-state lookups skip that stamp. A
 * missing resource is logged and ends in NotFoundException. Exists only checks whether a path
 * resolves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Resources;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(AllowViewer = true), TypeScriptService]
    public class ResourceInfoController : Controller
    {
        private readonly IOrganization organization;
        private readonly IResourcePathLoader resourceLoader;
        private readonly IUserResourceService resourceService;
        /// <summary>
        /// Used only in GetDependentDatabaseRowVersions, to read the properties of referenced
        /// resources for the version stamp.
        /// </summary>
        private readonly IInsecureResourceService insecureResourceService;
        private readonly IResourceViewIndex viewIndex;
        private readonly IResourceTypeInfoManager resourceTypeInfoManager;
        private readonly IViewStateRepository viewStateRepository;
        private readonly Pelvazo.Web.Core.Models.IDownloadOptionItemProvider downloadOptionItemProvider;
        private readonly ISecurityService securityService;
        private readonly IResourcePathFactory resourcePathFactory;
        private readonly IUserProvider user;
        private readonly ILogger log;
        /// <summary>
        /// Looked up by link id in Share; each permalink carries a slug, a resource id and an
        /// optional slicer setting.
        /// </summary>
        private readonly IPermalinksRepository permalinks;

        public ResourceInfoController(IOrganization organization, IResourcePathLoader resourceLoader, IUserResourceService resourceService, IInsecureResourceService insecureResourceService, IResourceViewIndex viewIndex, IResourceTypeInfoManager resourceTypeInfoManager, IViewStateRepository viewStateRepository, Pelvazo.Web.Core.Models.IDownloadOptionItemProvider downloadOptionItemProvider, ISecurityService securityService, IResourcePathFactory resourcePathFactory, IUserProvider user, ILogger log, IPermalinksRepository permalinks)
        {
            this.organization = organization;
            this.resourceLoader = resourceLoader;
            this.resourceService = resourceService;
            this.insecureResourceService = insecureResourceService;
            this.viewIndex = viewIndex;
            this.resourceTypeInfoManager = resourceTypeInfoManager;
            this.viewStateRepository = viewStateRepository;
            this.downloadOptionItemProvider = downloadOptionItemProvider;
            this.securityService = securityService;
            this.resourcePathFactory = resourcePathFactory;
            this.user = user;
            this.log = log;
            this.permalinks = permalinks;
        }

        [CreateNewViewState]
        [Lock(LockType.None)]
        [PelvazoRoute("/Info/{*resourcePath}", OrganizationRoute = true)]
        public JsonNetResult<ResourceInfoModel> Info(IResourcePath resourcePath)
        {
            // Yields null when the path does not resolve to an id or when no properties are found
            // for that id.
            var resource = GetResourceProperties(resourcePath);
            if (resource == null)
            {
                log.Information("Failed to get resource info: couldn't find resource {ResourcePath}", resourcePath.ToString());
                throw new NotFoundException();
            }
            return new JsonNetResult<ResourceInfoModel>(PersistedResourceInfo(resource));
        }

        [CreateNewViewState]
        [Lock(LockType.None)]
        public JsonNetResult<ResourceInfoModel> Share(string linkId, string slug)
        {
            var permalink = permalinks.Get(linkId);
            // A missing link and a slug that does not match give the same not-found message, so a
            // valid link id with the wrong slug looks exactly like an unknown one.
            if (permalink == null || permalink.Slug != slug) throw new NotFoundException(ResourceControlText.MissingPermalink);

            var resource = resourceService.GetResourceProperties(permalink.ResourceId);
            if (resource == null)
            {
                // The path is already known to resolve, so this case is logged as a warning; a
                // path that fails in Info is only logged as information.
                log.ForContext("ResourceId", permalink.ResourceId).Warning("Couldn't find resource for permalink {LinkId}/{Slug}", linkId, slug);
                throw new NotFoundException(ResourceControlText.MissingPermalink);
            }
            ResourceInfoModel resourceInfoModel = PersistedResourceInfo(resource);
            // Share is the only place SlicersEnabled is set; the other actions leave it null.
            resourceInfoModel.SlicersEnabled = permalink.SlicersEnabled;

            return new JsonNetResult<ResourceInfoModel>(resourceInfoModel);
        }

        [CreateNewViewState]
        [Lock(LockType.None)]
        [PelvazoRoute(OrganizationRoute = true)]
        public JsonNetResult<ResourceInfoModel> ViewStateInfo(string childViewStateKey)
        {
            var parentViewState = viewStateRepository.Load(childViewStateKey);
            // Anything loaded under this key that is not an IResourceViewState becomes null here
            // and ends in NotFoundException.
            var viewState = parentViewState as IResourceViewState;
            var resource = viewState?.Resource.Properties;
            if (resource == null)
            {
                log.Information("Failed to get viewstate info: couldn't find child viewstate {ChildViewStateKey}", childViewStateKey);
                throw new NotFoundException();
            }
            // Uses ResourceInfo rather than PersistedResourceInfo, so DatabaseRowVersion stays
            // null for view-state answers.
            return new JsonNetResult<ResourceInfoModel>(ResourceInfo(resource));
        }

        private ResourceInfoModel PersistedResourceInfo(ResourceProperties resourceProperties)
        {
            var resourceInfo = ResourceInfo(resourceProperties);
            // The resource's own version goes first, followed by its dependents' versions ordered
            // by id, joined with no separator. For example, own "A" with dependents "B" and "C"
            // gives "ABC".
            resourceInfo.DatabaseRowVersion = GetDependentDatabaseRowVersions(resourceProperties.Id).Prepend(resourceProperties.DatabaseRowVersion).Join(string.Empty);
            return resourceInfo;
        }

        private ResourceInfoModel ResourceInfo(ResourceProperties resource)
        {
            // The icon comes from the view registered for the resource's type name.
            var icon = viewIndex[resource.ResourceType].IconPath(resource);
            var type = resourceTypeInfoManager.GetType(resource.ResourceType);
            var resourcePath = resourcePathFactory.Create(resource);
            // IsPrintable needs both a type that implements IPrintable and distribute permission.
            // Without distribute permission the download list is empty rather than null.
            // IsPersisted is a separate existence check by id.
            var r = new ResourceInfoModel {
                Id = resource.Id,
                TypeName = resource.ResourceType,
                Icon = icon.IconName(),
                Name = resource.Name.Value,
                Description = resource.Description.Value,
                Path = resourcePath.EscapedPath,
                IsPrintable = typeof(IPrintable).IsAssignableFrom(type) && securityService.CanDistribute(resource, user.User),
                CanExplore = securityService.CanExplore(resource, user.User),
                DownloadOptionItems = securityService.CanDistribute(resource, user.User) ? downloadOptionItemProvider.DownloadItems(resource) : new List<Pelvazo.Web.Core.Models.DownloadOptionItem>(),
                IsPersisted = resourceService.ResourceExists(resource.Id),
            };
            return r;
        }

        private ResourceProperties GetResourceProperties(IResourcePath resourcePath)
        {
            var id = resourceLoader.ResolvePath(resourcePath, organization);
            if (id == null) return null;
            // Resolving the path gives only an id; the properties are then read through the user's
            // resource service.
            return resourceService.GetResourceProperties(id.Value);

        }

        private IEnumerable<string> GetDependentDatabaseRowVersions(Guid resourceId)
        {
            // Only references that exist are kept. Ordering by id keeps the stamp stable from one
            // call to the next, and references whose properties come back null are dropped. The
            // sequence is lazy and runs when the Join in PersistedResourceInfo enumerates it.
            return resourceService.GetResourceForRead(resourceId).GetRequiredPersistedReferences(true)
                                  .Where(r => r.ResourceExists)
                                  .OrderBy(r => r.Id)
                                  .Select(r => insecureResourceService.GetResourceProperties(r.Id))
                                  .NotNull()
                                  .Select(p => p.DatabaseRowVersion);
        }

        [PelvazoRoute("/Exists/{*resourcePath}", OrganizationRoute = true)]
        public JsonNetResult<bool> Exists(IResourcePath resourcePath)
        {
            // Only resolves the path; no properties are loaded and no permission flags are
            // checked.
            var resource = resourceLoader.ResolvePath(resourcePath, organization);
            return JsonNetResult.Create(resource != null);
        }
    }

    /// <summary>
    /// Serialized as JSON for the client; most members are public fields, and DownloadOptionItems
    /// is the one property.
    /// </summary>
    public class ResourceInfoModel
    {
        public Guid Id;
        public string TypeName;
        public string Icon;
        public string Name;
        public string Description;
        public string Path;
        public bool IsPrintable;
        public bool CanExplore;
        public IEnumerable<Pelvazo.Web.Core.Models.DownloadOptionItem> DownloadOptionItems { get; set; }
        /// <summary>
        /// The concatenated stamp from PersistedResourceInfo; null when the model came from
        /// ViewStateInfo.
        /// </summary>
        public string DatabaseRowVersion;
        public bool IsPersisted;
        /// <summary>
        /// Nullable, so permalink answers can be told apart from all others, where it stays null.
        /// </summary>
        public bool? SlicersEnabled;
    }
}
