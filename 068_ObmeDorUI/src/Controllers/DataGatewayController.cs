/*
 * Serves organization-scoped actions for managing data gateways and the data sources bound to
 * them. Every repository call uses the organizationId injected for the request and
 * CancellationToken.None, so the caller never cancels the work. Actions on a single gateway load
 * it through GetGateway and throw NotFoundException when the lookup gives null. RemapGateway
 * resolves per-data-source services from a child lifetime scope built around the model resource
 * that owns each data source.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.DataGateways;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.DataSource;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Caching;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [Lock(LockType.None)]
    [PelvazoRoute(OrganizationRoute = true)]
    public class DataGatewayController : Controller
    {
        private readonly IDataGatewayFactory gatewayFactory;
        private readonly IDataGatewayRepository gateways;
        private readonly IDataGatewayInstallerBuilder dataGatewayInstallerBuilder;
        private readonly IDataGatewaysViewModelBuilder gatewaysViewModelBuilder;
        private readonly IResourceRepository resourceRepository;
        private readonly IDataGatewayStatusCheckService dataGatewayStatusCheckService;
        private readonly IDownloadNotifier downloadNotifier;
        private readonly IInsecureResourceService insecureResourceService;
        /// <summary>
        /// Parent scope for the per-model child scopes that RemapGateway opens.
        /// </summary>
        private readonly ILifetimeScope requestScope;
        /// <summary>
        /// The organization that every read and write is confined to; callers never pass it.
        /// </summary>
        private readonly OrganizationId organizationId;

        public DataGatewayController(IDataGatewayFactory gatewayFactory,
            IDataGatewayRepository gateways,
            IDataGatewayInstallerBuilder dataGatewayInstallerBuilder,
            IDataGatewaysViewModelBuilder gatewaysViewModelBuilder,
            IResourceRepository resourceRepository,
            IDataGatewayStatusCheckService dataGatewayStatusCheckService,
            IDownloadNotifier downloadNotifier,
            IInsecureResourceService insecureResourceService,
            ILifetimeScope requestScope,
            OrganizationId organizationId)
        {
            this.gatewayFactory = gatewayFactory;
            this.gateways = gateways;
            this.dataGatewayInstallerBuilder = dataGatewayInstallerBuilder;
            this.gatewaysViewModelBuilder = gatewaysViewModelBuilder;
            this.resourceRepository = resourceRepository;
            this.dataGatewayStatusCheckService = dataGatewayStatusCheckService;
            this.downloadNotifier = downloadNotifier;
            this.insecureResourceService = insecureResourceService;
            this.requestScope = requestScope;
            this.organizationId = organizationId;
        }

        public JsonNetResult<IEnumerable<GatewayModel>> Gateways()
        {
            return JsonNetResult.CreateForTypeScript(gatewaysViewModelBuilder.Gateways(organizationId));
        }

        [SystemAdministratorsOnly]
        public JsonNetResult<IEnumerable<GatewayDebugModel>> GatewayDebugInfo()
        {
            return JsonNetResult.Create(gatewaysViewModelBuilder.GatewayDebugInfo(organizationId));
        }

        /// <summary>
        /// Asks the status check service to refresh this organization's gateways. Nothing is
        /// returned, so the client has to fetch Gateways again to see the outcome.
        /// </summary>
        public void RefreshGateways()
        {
            dataGatewayStatusCheckService.Refresh(organizationId);
        }

        public Task<JsonNetResult<GatewayManagementModel>> ManagementIndex()
        {
            return JsonNetResult.CreateForTypeScript(gatewaysViewModelBuilder.ManagementModel(organizationId));
        }

        public JsonNetResult<IEnumerable<string>> Warnings()
        {
            return JsonNetResult.Create(gatewaysViewModelBuilder.Warnings());
        }

        /// <summary>
        /// The gateway's id is read after the repository call and returned as a raw Guid.
        /// </summary>
        public JsonNetResult<Guid> Create(string name)
        {
            var gateway = gatewayFactory.Create(name);
            gateways.Create(gateway, organizationId, CancellationToken.None);
            return JsonNetResult.Create(gateway.Id.Value);
        }

        /// <summary>
        /// Wraps the raw Guid in DataGatewayId and deletes within the current organization; this
        /// action does no existence check.
        /// </summary>
        public void Delete(Guid dataGatewayId)
        {
            var typedId = new DataGatewayId(dataGatewayId);
            gateways.Delete(typedId, organizationId, CancellationToken.None);
        }

        public void Rename(Guid dataGatewayId, string name)
        {
            var gateway = GetGateway(dataGatewayId);
            // Existence is checked before the name, so an unknown id gives not found even when the
            // name is blank.
            if (gateway == null)
            {
                throw new NotFoundException("Gateway not found")
                {
                    Data = { { "DataGatewayId", dataGatewayId } }
                };
            }

            // A name such as "   " is rejected with HTTP 400 before anything is changed.
            if (name.IsAllWhiteSpace())
            {
                throw new HttpException(400, "Gateway name cannot be empty or whitespace");
            }

            // The change is made on the loaded object, which is then persisted as a whole with
            // Update.
            gateway.Name = name;

            gateways.Update(gateway, organizationId, CancellationToken.None);
        }

        public void ClearMultipleMachineWarning(Guid dataGatewayId)
        {
            var gateway = GetGateway(dataGatewayId);
            if (gateway == null)
            {
                throw new NotFoundException("Gateway not found")
                {
                    Data = { { "DataGatewayId", dataGatewayId } }
                };
            }

            // The warning is cleared on the loaded gateway and only takes effect once Update saves
            // it.
            gateway.ClearMultipleMachineWarning();

            gateways.Update(gateway, organizationId, CancellationToken.None);
        }

        [HttpGet]
        public Task<FileContentResult> Download(Guid dataGatewayId)
        {
            // The lookup and the installer build both run inside the async delegate handed to
            // NotifyAfter.
            return downloadNotifier.NotifyAfter(async () =>
            {
                var gateway = GetGateway(dataGatewayId);
                if (gateway == null)
                {
                    throw new NotFoundException("Gateway not found")
                    {
                        Data = { { "DataGatewayId", dataGatewayId } }
                    };
                }

                // The installer is built from a SanitizedDataGateway wrapper rather than from the
                // gateway itself.
                var installer = await dataGatewayInstallerBuilder.CreateInstaller(new SanitizedDataGateway(gateway), CancellationToken.None);

                // Controller.File sends the installer bytes as a download with the installer's
                // MIME type and file name.
                return File(installer.Data, installer.MimeType, installer.FileName);
            });
        }

        /// <summary>
        /// For each data source the method loads the source for write, finds its ancestor model
        /// resource, hydrates it with services from a scope bound to that model, points it at the
        /// gateway and saves it. Each source is saved inside the loop, so a failure partway through
        /// leaves the earlier sources already saved. Guid.Empty unassigns the gateway.
        /// </summary>
        public void RemapGateway(IEnumerable<Guid> dataSourceIds, Guid dataGatewayId)
        {
            foreach (var dataSourceId in dataSourceIds)
            {
                var dataSourceResource = insecureResourceService.GetForWrite<DataSourceResource>(dataSourceId);
                // Or throws ModelResourceNotFoundException when no ModelResource ancestor exists,
                // which stops the loop at that source.
                var modelResource = dataSourceResource.FindResourceInAncestors<ModelResource>(insecureResourceService).Or(() =>
                    throw new ModelResourceNotFoundException());

                // The scope is disposed before the save; the hydrater and the provider are used
                // only inside it.
                using (var scope = CreateModelResourceScope(modelResource))
                {
                    var hydrater = scope.Resolve<IDataSourceHydrater>();
                    var provider = scope.Resolve<IAdditionalDataSourcesProvider>();

                    var configuredDataSource = hydrater.Hydrate(dataSourceResource, provider);
                    UpdateDataGateway(dataGatewayId, configuredDataSource);
                }

                resourceRepository.SaveOrCreate(dataSourceResource);
            }
        }

        /// <summary>
        /// Opens a child of the request scope that registers a provider for this model resource as
        /// IModelResourceProvider, so services resolved from it work against that model.
        /// </summary>
        private ILifetimeScope CreateModelResourceScope(ModelResource modelResource)
        {
            return requestScope.BeginLifetimeScope(c => { c.RegisterInstance(new ModelResourceModelResourceProvider(modelResource)).As<IModelResourceProvider>(); });
        }

        private void UpdateDataGateway(Guid dataGatewayId, IConfiguredDataSource configuredDataSource)
        {
            // Guid.Empty means unassign: the data source's gateway is cleared and no lookup is
            // made.
            if (dataGatewayId == Guid.Empty)
            {
                configuredDataSource.ClearDataGateway();
                return;
            }

            var gateway = GetGateway(dataGatewayId);

            // An id with no matching gateway passes two nulls to SetDataGateway instead of
            // throwing.
            configuredDataSource.SetDataGateway(gateway?.Id, gateway?.Name);
        }

        /// <summary>
        /// The single lookup used by every action that needs one gateway. Callers treat a null
        /// result as an unknown id.
        /// </summary>
        private IDataGateway GetGateway(Guid dataGatewayId)
        {
            return gateways.Get(new DataGatewayId(dataGatewayId), organizationId, CancellationToken.None);
        }
    }
}
