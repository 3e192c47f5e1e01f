/*
 * Builds the view model for the data gateway management page of one organization. ManagementModel
 * combines the gateway list, the visible models, the data sources from a separate builder,
 * configuration warnings, the router's absolute URI and the insecure-router-URL setting. Only the
 * data source call is awaited. Gateways and GatewayDebugInfo both project the repository's
 * gateways for the organization: the first adds connection and version status, the second the
 * token and API version. Warnings yields a message only when the node monitor reports several
 * nodes while web farm support is disabled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DataGateways;
using ObmeDor.UI.Client.DataGatewayManagement;
using ObmeDor.UI.DataGateways;
using ObmeDor.UI.DataSource;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.WebFarm;

namespace ObmeDor.UI.Controllers.Helper
{
    public partial class DataGatewaysViewModelBuilder : IDataGatewaysViewModelBuilder
    {
        private readonly IDataGatewayRepository gateways;
        private readonly IUserResourceService resourceService;
        private readonly IResourceReferenceViewModelFactory resourceReferenceViewModelFactory;
        private readonly IDataGatewayVersionStatusChecker dataGatewayVersionStatusChecker;
        private readonly IMultipleNodesWithNoWebFarmMonitor multipleNodesWithNoWebFarmMonitor;
        private readonly IDataGatewayDataSourcesViewModelBuilder dataSourceViewModelBuilder;
        private readonly IRouterConnectionInfoProvider routerConnectionInfo;
        private readonly AllowInsecureExternalRouterUrl allowInsecureExternalRouterUrl;

        public DataGatewaysViewModelBuilder(
            IDataGatewayRepository gateways,
            IUserResourceService resourceService, 
            IResourceReferenceViewModelFactory resourceReferenceViewModelFactory,
            IDataGatewayVersionStatusChecker dataGatewayVersionStatusChecker,
            IMultipleNodesWithNoWebFarmMonitor multipleNodesWithNoWebFarmMonitor,
            IDataGatewayDataSourcesViewModelBuilder dataSourceViewModelBuilder,
            IRouterConnectionInfoProvider routerConnectionInfo,
            AllowInsecureExternalRouterUrl allowInsecureExternalRouterUrl)
        {
            this.gateways = gateways;
            this.resourceService = resourceService;
            this.resourceReferenceViewModelFactory = resourceReferenceViewModelFactory;
            this.dataGatewayVersionStatusChecker = dataGatewayVersionStatusChecker;
            this.multipleNodesWithNoWebFarmMonitor = multipleNodesWithNoWebFarmMonitor;
            this.dataSourceViewModelBuilder = dataSourceViewModelBuilder;
            this.routerConnectionInfo = routerConnectionInfo;
            this.allowInsecureExternalRouterUrl = allowInsecureExternalRouterUrl;
        }

        public async Task<GatewayManagementModel> ManagementModel(OrganizationId organizationId)
        {
            // Gateways, Models and Warnings are assigned as lazy sequences. Their projections,
            // version checks and node monitor query run when the model is enumerated, for example
            // while it is serialized, and again on every later enumeration.
            return new GatewayManagementModel
            {
                Gateways = this.Gateways(organizationId),
                Models = this.Models(organizationId),
                DataSources = await this.dataSourceViewModelBuilder.DataSources().ConfigureAwait(false),
                Warnings = this.Warnings(),
                RouterUrl = this.routerConnectionInfo.RouterUri.AbsoluteUri,
                AllowInsecureRouterUrl = this.allowInsecureExternalRouterUrl.Value
            };
        }

        public IEnumerable<GatewayModel> Gateways(OrganizationId organizationId)
        {
            // CancellationToken.None means the caller cannot cancel this repository read. The
            // version checker is asked twice per gateway: once whether it is compatible and once
            // whether its version can connect.
            return this.gateways.All(organizationId, CancellationToken.None).Select(g => new GatewayModel
            {
                Id = g.Id,
                Name = g.Name,
                InitialMachineName = g.LastConnectedMachineName,
                InitialIsConnected = g.IsConnected,
                InitialLastConnected = g.LastConnected,
                InitialIsCompatibleVersion = this.dataGatewayVersionStatusChecker.IsCompatible(g),
                InitialCanVersionConnect = this.dataGatewayVersionStatusChecker.CanVersionConnect(g),
                InitialShowMultipleMachineWarning = g.ShowMultipleMachineWarning,
                InitialSeenMachineNames = g.MachineNames
            });
        }

        /// <summary>
        /// The organization's models the user can see, as resource references (the gateway page lists them
        /// beside the gateways; written from the builder's resource service and reference factory, which
        /// nothing else here reads).
        /// </summary>
        public IEnumerable<ResourceReferenceViewModel> Models(OrganizationId organizationId)
        {
            // Only ModelResource is given to the type filter, so other resource types are excluded
            // before each result is turned into a reference view model.
            return this.resourceService
                .SearchAllVisibleResourceProperties(organizationId, new ResourceTypeFilter([typeof(ModelResource)]))
                .Select(this.resourceReferenceViewModelFactory.Create);
        }

        public IEnumerable<GatewayDebugModel> GatewayDebugInfo(OrganizationId organizationId)
        {
            // Exposes each gateway's Token. Version is null when the gateway has no ApiVersion,
            // otherwise it is that version's string form.
            return this.gateways.All(organizationId, CancellationToken.None).Select(g => new GatewayDebugModel
            {
                Id = g.Id,
                Name = g.Name,
                Token = g.Token,
                Version = g.ApiVersion?.ToString()
            });
        }

        public IEnumerable<string> Warnings()
        {
            // Because this is an iterator, the monitor is asked only when the sequence is
            // enumerated. When the monitor reports no problem, the result is an empty sequence,
            // not null.
            if (this.multipleNodesWithNoWebFarmMonitor.HasMultipleNodesButWebFarmDisabled())
            {
                yield return DataGatewayManagementText.Label_MultiNodeNoWebFarm;
            }
        }
    }
}
