/*
 * Returns a model's connection details as JSON: the warehouse database name, the server name and
 * the model's roles. GetConnectionDetails reads the model and its model server through the user
 * resource service. When no server is found, it answers with MissingModelConnectionDetails instead
 * of throwing. Otherwise the warehouse name comes from the model name, changed only for a
 * provisioned Azure SQL warehouse, and the server name comes from the settings for the warehouse
 * type. The roles are the role resources below the model, sorted by name. The two result classes
 * are told apart on the client by IsInError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models.Role;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;
using WarehouseServerType = ObmeDor.UI.ModelServers.WarehouseServerType;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.Read)]
    [TypeScriptService]
    public class ModelResourceController : Controller
    {
        private readonly IModelRoleHydrater hydrater;
        private readonly IUserResourceService userResourceService;
        private readonly IModelServerConnectionAdapter modelServerConnectionAdapter;
        private readonly IConfiguredWarehouseServerFactory configuredWarehouseServerFactory;
        private readonly IResourceReferenceViewModelFactory resourceReferenceViewModelFactory;
        private readonly IPipelineReferenceFactory pipelineReferenceFactory;

        public ModelResourceController(IModelRoleHydrater hydrater, IUserResourceService userResourceService,
            IModelServerConnectionAdapter modelServerConnectionAdapter, IConfiguredWarehouseServerFactory configuredWarehouseServerFactory,
            IResourceReferenceViewModelFactory resourceReferenceViewModelFactory, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            this.hydrater = hydrater;
            this.userResourceService = userResourceService;
            this.modelServerConnectionAdapter = modelServerConnectionAdapter;
            this.configuredWarehouseServerFactory = configuredWarehouseServerFactory;
            this.resourceReferenceViewModelFactory = resourceReferenceViewModelFactory;
            this.pipelineReferenceFactory = pipelineReferenceFactory;
        }

        public JsonNetResult<IModelConnectionDetails> GetConnectionDetails(Guid modelId)
        {
            var model = userResourceService.GetForRead<ModelResource>(modelId);

            // A null model, a null server reference or a null resolved server all leave
            // modelServer null.
            var modelServer = model?.ModelServerResourceReference?.ResourceForRead;

            if (modelServer == null)
            {
                return JsonNetResult.CreateForTypeScript<IModelConnectionDetails>(new MissingModelConnectionDetails());
            }

            var modelConnectionDetails = new ModelConnectionDetails
            {
                WarehouseName = GetPhysicalWarehouseName(modelServer, model.Organization, model.Data.Name),
                ServerName = GetServerName(modelServer),
                Roles = GetRoles(modelId).OrderBy(role => role.Name)
            };

            return JsonNetResult.CreateForTypeScript<IModelConnectionDetails>(modelConnectionDetails);
        }

        private string GetPhysicalWarehouseName(ModellerResource<IModelServer> modelServer, Organization organization, IModelName modelName)
        {
            // Match takes one function per warehouse kind. Only the second, whose argument is
            // named provisionedAzureSql, maps the model's name to a physical database name; the
            // other three use the model's name unchanged.
            return configuredWarehouseServerFactory.Create(modelServer.Data.Warehouse, organization.TypedId).Match(
                _ => GetWarehouseNameFromModel(modelName),
                provisionedAzureSql => provisionedAzureSql.GetPhysicalDatabaseName(GetWarehouseNameFromModel(modelName)), 
                _ => GetWarehouseNameFromModel(modelName),
                _ => GetWarehouseNameFromModel(modelName));
        }

        private static string GetWarehouseNameFromModel(IModelName modelName)
        {
            // Should always prefer the database name that's in the model name object over the model resource name
            // because at read time, the Display can be changed without happening on the model resource
            // but this won't get stored to the database yet
            // but the operation will look against the model resource name so if it's different it won't match the display
            return modelName.ShouldUseDisplayForDatabase ? modelName.Display.Value : modelName.Database.Value;
        }

        private IEnumerable<ModelRoleViewModel> GetRoles(Guid modelId)
        {
            // The descendant search is filtered to ModelRoleResource, and the cast relies on that
            // filter; each role view model is also given the hydrater and the pipeline reference
            // factory.
            return userResourceService.SearchDescendantResources(modelId, new CachedResourceTypeFilter<ModelRoleResource>())
                .Select(roleResource => new ModelRoleViewModel((ModelRoleResource)roleResource, hydrater, pipelineReferenceFactory));
        }

        private string GetServerName(ModellerResource<IModelServer> modelServer)
        {
            // Only the warehouse part of the connection settings is used, and the server is read
            // from the settings object that matches its Type.
            var warehouseSettingsModel = modelServerConnectionAdapter.GetConnectionSettings(modelServer).WarehouseSettings;

            // switch in one clause to ensure the union is handled exhaustively - and avoid unreachable code warnings
            return warehouseSettingsModel.Type switch
            {
                WarehouseServerType.OnPremSql => warehouseSettingsModel.MsSqlServerSettings.Server,
                WarehouseServerType.ByoAzureSql => warehouseSettingsModel.ByoAzureSqlSettings.Server,
                WarehouseServerType.ProvisionedAzureSql => warehouseSettingsModel.ProvisionedAzureSqlSettings.Server,
                WarehouseServerType.ProvisionedMsSql => warehouseSettingsModel.ProvisionedMsSqlSettings.Server,
                _ => throw new InvalidOperationException($"Invalid warehouse server type for model: {warehouseSettingsModel.Type}")
            };
        }
    }

    [UsedInTypeScript]
    public class ModelConnectionDetails : IModelConnectionDetails
    {
        public string ServerName { get; set; }
        public string WarehouseName { get; set; }
        public IEnumerable<ModelRoleViewModel> Roles { get; set; }
        /// <summary>
        /// Fixed to false, which lets the client tell a full result from
        /// MissingModelConnectionDetails.
        /// </summary>
        public bool IsInError => false;
    }

    [UsedInTypeScript]
    public class MissingModelConnectionDetails : IModelConnectionDetails
    {
        /// <summary>
        /// Carries no other data, so the client receives only the error flag.
        /// </summary>
        public bool IsInError => true;
    }
}
