/*
 * Serves JSON endpoints that report, change and create the model and cube servers that resources
 * connect to. Read and remap calls go straight to the injected MapConnectionsContext or view-model
 * builder, and their results are returned as JSON. The two create calls first check design
 * permission for the resource type and then build a default resource. They store it in the session
 * under a fresh GUID string and return only that key, so later requests refer to the created
 * resource by the key.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.Resolutions;
using GarmeFen.Portal.Models;
using GarmeFen.Resources.DataSources;
using Pelvazo.Text;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Model;
using Pelvazo.Web.Core.Mvc;
using Organization = GarmeFen.Core.Security.Organization;

namespace GarmeFen.Portal.Controllers
{
    [ViewStateController]
    public class MapConnectionsController : Controller
    {
        readonly Organization organization;
        readonly IOrganizationScopedProfile userProfile;
        readonly MapConnectionsContext _mapConnectionsContext;
        readonly ModelServersViewModelBuilder _modelServerViewModelBuilder;
        readonly ICubeMappingProvider _cubeMappingProvider;
        readonly ISecurityService _securityService;
        readonly IModelServerFactory _modelServerFactory;

        public MapConnectionsController(
            MapConnectionsContext mapConnectionsContext,
            ModelServersViewModelBuilder modelServerViewModelBuilder,
            ICubeMappingProvider cubeMappingProvider,
            ISecurityService securityService,
            IModelServerFactory modelServerFactory,
            Organization organization,
            IOrganizationScopedProfile userProfile)
        {
            this.organization = organization;
            this.userProfile = userProfile;
            // Five of the dependencies throw ArgumentNullException when null, while organization
            // and userProfile, assigned above, are stored without a check.
            _mapConnectionsContext = mapConnectionsContext ?? throw new ArgumentNullException("mapConnectionsContext");
            _modelServerViewModelBuilder = modelServerViewModelBuilder ?? throw new ArgumentNullException("modelServerViewModelBuilder");
            _cubeMappingProvider = cubeMappingProvider ?? throw new ArgumentNullException("cubeMappingProvider");
            _securityService = securityService ?? throw new ArgumentNullException("securityService");
            _modelServerFactory = modelServerFactory ?? throw new ArgumentNullException("modelServerFactory");
        }

        /// <summary>
        /// Returns an object with two JSON properties: modelServers holds the current mappings, and
        /// defaultModelServerType holds the default server type's short Name without its namespace.
        /// </summary>
        public JsonNetResult MappingInfo() =>
            new(new
            {
                modelServers = _mapConnectionsContext.Mappings(),
                defaultModelServerType = _modelServerFactory.DefaultModelServerType.Name
            });

        public JsonNetResult<IReadOnlyCollection<KeyValuePair<Guid, string>>> ModelServers() => JsonNetResult.Create(_modelServerViewModelBuilder.GetModelServers());

        /// <summary>
        /// The array is bound from the JSON request body and passes through EmptyIfNull before the
        /// context maps the connections. The outcome for all of them comes back as one result.
        /// </summary>
        public JsonNetResult<RemapMultipleConnectionsResult> MapConnections([FromJsonNetBody] ClientConnectionMapping[] connectionMappings) =>
            JsonNetResult.Create(_mapConnectionsContext.MapConnections(connectionMappings.EmptyIfNull()));
        
        public JsonNetResult<RemapConnectionResult> MapModelServer(Guid resourceId, Guid modelServerId) =>
            JsonNetResult.Create(_mapConnectionsContext.MapServer(resourceId, modelServerId));

        public JsonNetResult<string> CreateModelServer()
        {
            // The permission check runs before anything is created, so a denied user gets the 403
            // and nothing is placed in the session.
            EnsureCanDesign(_modelServerFactory.DefaultModelServerType);
            var modelServerToCreate = _modelServerFactory.CreateDefault();
            return JsonNetResult.Create(StoreInSession(modelServerToCreate));
        }

        public JsonNetResult<string> CreateCubeServer()
        {
            EnsureCanDesign(typeof(OlapDataSource));
            var cubeServerToCreate = CubeServerUnderCubeMappingRoot();
            return JsonNetResult.Create (StoreInSession(cubeServerToCreate));
        }

        void EnsureCanDesign(Type resourceType)
        {
            if (!_securityService.CanDesignType(organization, resourceType))
            {
                // Fails the request with HTTP 403 and a localized message. The Data entries record
                // the reason and the short name of the denied type for whatever handles the
                // exception.
                throw new HttpException(
                    403,
                    SecurityText.PermissionDenied.FormatLocal(SecurityText.ResourceDesignPermissionAction_Configuration))
                {
                    Data = {
                        { "Reason", "User doesn't have permission to design resource type" },
                        { "ResourceType", resourceType.Name}
                    }
                };
            }
        }

        Resource CubeServerUnderCubeMappingRoot()
        {
            var resource = Resource.CreateDefault(
                typeof(OlapDataSource),
                userProfile,
                null);

            // Places the new cube server under the cube-mapping root by writing the provider's
            // ParentId into its parent reference.
            resource.Properties.Parent.Id = _cubeMappingProvider.ParentId;

            return resource;
        }

        string StoreInSession(Resource cubeServer)
        {
            // A new GUID on each call gives every created resource its own session slot, so two
            // creates in one session do not share a key. The client gets this key back as a
            // string.
            string storedResourceKey = Guid.NewGuid().ToString();
            Session[storedResourceKey] = new ResourceReference<Resource>(cubeServer);
            return storedResourceKey;
        }
    }
}
