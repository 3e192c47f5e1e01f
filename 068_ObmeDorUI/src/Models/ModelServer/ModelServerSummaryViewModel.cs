/*
 * Gives the client a read-only summary of a model server resource, computed on each read. Id,
 * name, folder path and storage engine come straight from the resource. Cube type, warehouse and
 * the PowerBI flag come from a configured server that the factory builds from the resource. Each
 * of those three maps the server's cube or warehouse variant through Match, with one lambda per
 * case.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models.ModelServer
{
    [UsedInTypeScript]
    public class ModelServerSummaryViewModel
    {
        /// <summary>
        /// Passed as the warehouse name template. Three warehouse kinds use it unchanged, while
        /// provisioned Azure SQL passes it through GetPhysicalDatabaseName first.
        /// </summary>
        private const string DefaultWarehouseName = "{0}";

        public ModelServerSummaryViewModel(MicrosoftModelServerResource modelServerResource,
            IConfiguredModelServerFactory modelServerFactory)
        {
            _modelServerResource = modelServerResource;
            _modelServerFactory = modelServerFactory;
        }

        /// <summary>
        ///     Resource GUID
        /// </summary>
        public Guid ResourceId => _modelServerResource.Id;

        /// <summary>
        ///     Resource Name
        /// </summary>
        public string Name => _modelServerResource.Name.DefaultCultureValue;

        /// <summary>
        ///     Resource FolderPath
        /// </summary>
        public string FolderPath => _modelServerResource.FolderPath;

        /// <summary>
        /// The lambdas are matched by position, so their order must follow Match's case order. The
        /// third cube case becomes AzureAnalysisServices and the fourth None.
        /// </summary>
        public CubeServerType CubeServerType =>
            ModelServer.Cube.Match(
                _ => CubeServerType.ByoMultiDimensional,
                _ => CubeServerType.ProvisionedMultiDimensional,
                _ => CubeServerType.AzureAnalysisServices,
                _ => CubeServerType.None);

        public WarehouseServerViewModel Warehouse =>
            ModelServer.Warehouse.Match(msSqlServerServer => new WarehouseServerViewModel(WarehouseServerType.OnPremSql,
                    DefaultWarehouseName),
                provisionedAzureSql => new WarehouseServerViewModel(WarehouseServerType.ProvisionedAzureSql,
                    provisionedAzureSql.GetPhysicalDatabaseName(DefaultWarehouseName)),
                provisionedMsSqlServer => new WarehouseServerViewModel(WarehouseServerType.ProvisionedMsSql,
                    DefaultWarehouseName),
                byoAzureServer => new WarehouseServerViewModel(WarehouseServerType.ByoAzureSql, DefaultWarehouseName));

        /// <summary>
        /// Calls the factory's Create on every read, and nothing is cached. CubeServerType,
        /// Warehouse and IsPowerBI each read this property, so reading all three calls Create three
        /// times.
        /// </summary>
        private IConfiguredModelServer ModelServer => _modelServerFactory.Create(_modelServerResource);

        public StorageEngine StorageEngine => _modelServerResource.Data.Cube.StorageEngine;

        /// <summary>
        /// Only the third cube case can give true, by taking the server's IsPowerBIServer flag;
        /// every other case gives false.
        /// </summary>
        public bool IsPowerBI =>
            ModelServer.Cube.Match(
                _ => false,
                _ => false,
                azureAnalysisServices => azureAnalysisServices.IsPowerBIServer,
                _ => false);

        #region private instance fields

        private readonly MicrosoftModelServerResource _modelServerResource;
        private readonly IConfiguredModelServerFactory _modelServerFactory;

        #endregion
    }

    [UsedInTypeScript]
    public class WarehouseServerViewModel
    {
        public WarehouseServerViewModel(WarehouseServerType type, string warehouseNameTemplate)
        {
            WarehouseNameTemplate = warehouseNameTemplate;

            Type = type;
        }

        /// <summary>
        ///     Description of the data storage of the data warehouse
        /// </summary>
        public WarehouseServerType Type { get; }

        public string WarehouseNameTemplate { get; }
    }
}
