/*
 * Holds the connection settings a client edits for a model server resource. They cover a name, a
 * description, two flags, the cube server type, Analysis Services settings and a warehouse
 * settings object. The warehouse object pairs a WarehouseServerType with one nested model per
 * warehouse kind, and each of those carries its own server name and bulk copy batch size. All five
 * classes are marked UsedInTypeScript and hold only get/set properties, with no logic.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Settings;
using ObmeDor.UI.ModelServers;
using ObmeDor.Warehouse.AzureSql;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.DataSource;
using CubeServerType = ObmeDor.UI.ModelServers.CubeServerType;
using WarehouseServerType = ObmeDor.UI.ModelServers.WarehouseServerType;

namespace ObmeDor.UI.Models.ModelServer
{
    [UsedInTypeScript]
    public class ModelServerClientConnectionSettingsModel
    {
        public string ResourceName { get; set; }

        public string ResourceDescription { get; set; }

        /// <summary>
        /// The getter carries ForXmlSerializationOnly while the setter is plain, and the value
        /// lives in _isResourcePersisted.
        /// </summary>
        public bool IsResourcePersisted
        {
            [ForXmlSerializationOnly] get => _isResourcePersisted;
            set => _isResourcePersisted = value;
        }

        public bool NeedsTestConnection
        {
            [ForXmlSerializationOnly] get => _needsTestConnection;
            set => _needsTestConnection = value;
        }

        public CubeServerType CubeServerType { get; set; }

        /// <summary>
        ///     Should not be used for Warehouse server types.  Use <see cref="WarehouseSettings" />
        /// </summary>
        public ClientConnectionSettingsModel AnalysisServicesSettings { get; set; }

        /// <summary>
        ///     Warehouse settings.
        /// </summary>
        public WarehouseSettingsModel WarehouseSettings { get; set; }

        #region private instance fields

        private bool _isResourcePersisted;
        private bool _needsTestConnection;

        #endregion
    }

    [UsedInTypeScript]
    public class WarehouseSettingsModel
    {
        /// <summary>
        /// Type names the warehouse kind, and the four properties below give one settings object
        /// per kind. Nothing in this class ties them to Type or checks that only one is set.
        /// </summary>
        public WarehouseServerType Type { get; set; }

        public MicrosoftSqlServerWarehouseSettingsModel MsSqlServerSettings { get; set; }

        public ByoAzureSqlWarehouseSettingsModel ByoAzureSqlSettings { get; set; }

        public ProvisionedAzureSqlWarehouseSettingsModel ProvisionedAzureSqlSettings { get; set; }

        public ProvisionedMsSqlWarehouseSettingsModel ProvisionedMsSqlSettings { get; set; }
    }

    [UsedInTypeScript]
    public class MicrosoftSqlServerWarehouseSettingsModel
    {
        public string Server { get; set; }

        /// <summary>
        /// Authentication here is the DatabaseAuthentication enum, whereas the ByoAzureSql model
        /// uses AzureSqlAuthentication, so the two models accept different sets of modes.
        /// </summary>
        public DatabaseAuthentication Authentication { get; set; }

        public string AppPoolServiceAccount { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool PasswordIsDirty { get; set; }

        public int BulkCopyBatchSize { get; set; }
    }

    [UsedInTypeScript]
    public class ByoAzureSqlWarehouseSettingsModel
    {
        public string Server { get; set; }

        public AzureSqlAuthentication Authentication { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool PasswordIsDirty { get; set; }

        public int BulkCopyBatchSize { get; set; }

        /// <summary>
        /// May be null, as CanBeNull marks; the other reference properties in this class carry no
        /// such mark.
        /// </summary>
        [CanBeNull]
        public InteractiveAuthUserViewModel InteractiveAuthUser { get; set; }

        public string DefaultDatabase { get; set; }
    }

    [UsedInTypeScript]
    public class ProvisionedAzureSqlWarehouseSettingsModel
    {
        public string Server { get; set; }

        /// <summary>
        /// Unlike the other warehouse models, this one carries a database type and an elastic pool
        /// name but no authentication or credentials.
        /// </summary>
        public AzureSqlWarehouseDatabaseType AzureSqlWarehouseDatabaseType { get; set; }

        public string ElasticPoolName { get; set; }

        public int BulkCopyBatchSize { get; set; }
    }

    [UsedInTypeScript]
    public class ProvisionedMsSqlWarehouseSettingsModel
    {
        /// <summary>
        /// The smallest of the models: only a server name and a batch size, with no authentication
        /// or credentials.
        /// </summary>
        public string Server { get; set; }

        public int BulkCopyBatchSize { get; set; }
    }
}
