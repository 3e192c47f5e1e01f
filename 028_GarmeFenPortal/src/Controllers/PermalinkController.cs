/*
 * Serves JSON endpoints that list, create, update and delete shareable links to a resource for the
 * current user from IUserProvider. Each action goes through the permalinks repository, and each
 * stored Permalink is turned into a PermalinkInfo by LinkInfo. LinkInfo resolves the creator and
 * run-as names from the user directory and builds the link URL. LinksForResource and Create throw
 * ResourceNotFoundException when no resource properties are found for the id.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Model;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class PermalinkController : Controller
    {
        private readonly IPermalinksRepository _permalinks;
        private readonly IResourceUrlResolver _urlResolver;
        private readonly IUserDirectory _users;
        private readonly IUserResourceService _resources;
        private readonly IUserProvider _userProvider;
        private readonly IConsumerViewCompatibility _consumerViewCompatibility;
        private readonly AllowEmbeddingInIFrame _allowEmbeddingInIFrame;
        private readonly ISecurityService _security;

        public PermalinkController(
            IPermalinksRepository permalinks,
            IResourceUrlResolver urlResolver,
            IUserDirectory users,
            IUserResourceService resources,
            IUserProvider userProvider,
            IConsumerViewCompatibility consumerViewCompatibility,
            AllowEmbeddingInIFrame allowEmbeddingInIFrame,
            ISecurityService security)
        {
            _permalinks = permalinks;
            _urlResolver = urlResolver;
            _users = users;
            _resources = resources;
            _userProvider = userProvider;
            _consumerViewCompatibility = consumerViewCompatibility;
            _allowEmbeddingInIFrame = allowEmbeddingInIFrame;
            _security = security;
        }

        public JsonNetResult<ResourceLinks> LinksForResource(Guid resourceId)
        {
            var resource = _resources.GetResourceProperties(resourceId) ??
                throw new ResourceNotFoundException(resourceId);

            // Sharing needs the consumer view to support the resource, and folders are excluded.
            // When it is false, the consumer URL is null and the link list is empty, but the
            // portal URL is still returned.
            var sharingAllowed = 
                _consumerViewCompatibility.IsSupported(resource) && 
                resource.ResourceType != "Folder";

            var standaloneReferenceToResource =
                _urlResolver.Portal(resource);

            string consumableUrl = sharingAllowed
                ? _urlResolver.ConsumerPage(resource)
                : null;

            return JsonNetResult.Create(
                new ResourceLinks(
                    standaloneReferenceToResource,
                    consumableUrl,
                    _allowEmbeddingInIFrame,
                    sharingAllowed
                        ? _permalinks.LinksForResource(resource, _userProvider.User).Select(LinkInfo)
                        : Enumerable.Empty<PermalinkInfo>()
                ));
        }

        public JsonNetResult<PermalinkInfo> Create(Guid resourceId)
        {
            var resource = _resources.GetResourceProperties(resourceId) ??
                throw new ResourceNotFoundException(resourceId);
            // Slicers are always turned on for a new link, but exploration follows the current
            // user's explore right, so a link created by a user without that right starts with
            // exploration off.
            var slicersEnabled = _security.CanExplore(resource, _userProvider.User);

            return JsonNetResult.Create(
                LinkInfo(
                    _permalinks.Add(
                        resource,
                        _userProvider.User,
                        enableSlicers: true,
                        enableExploration: slicersEnabled)));
        }

        /// <summary>
        /// Only the id, run-as user and the two flags are taken from the posted body. The URL,
        /// creator and timestamps it carries are ignored and rebuilt by LinkInfo from the record
        /// the repository returns.
        /// </summary>
        public JsonNetResult<PermalinkInfo> Update([FromJsonNetBodyAttribute] PermalinkInfo link)
        {
            var linkDb = _permalinks.Update(
                link.LinkId,
                link.RunAsId,
                link.SlicersEnabled,
                link.ExplorationEnabled,
                _userProvider.User);

            return JsonNetResult.Create(LinkInfo(linkDb));
        }

        public void Delete(string linkId)
        {
            _permalinks.Remove(linkId, _userProvider.User);
        }

        private PermalinkInfo LinkInfo(Permalink link)
        {
            // Ids the directory does not know fall back to the raw id. For example, a null creator
            // lookup makes both the name and the full name show the CreatedBy string.
            var createdBy = _users.GetUser(link.CreatedBy);
            var runAs = _users.GetUser(link.RunAs);

            return new PermalinkInfo(
                link.LinkId,
                link.LinkId != null ? _urlResolver.Permalink(link) : null,
                link.CreatedAt,
                createdBy?.Name ?? link.CreatedBy,
                createdBy?.FullName ?? link.CreatedBy,
                link.RunAs,
                runAs?.FullName ?? link.RunAs,
                link.SlicersEnabled,
                link.ExplorationEnabled,
                link.CreatedBy == _userProvider.User.UserId
            );
        }
    }
}
