/*
 * A warehouse server ready for use. It provides its plugin rule set, a SQL generator per database
 * owner, a data type name generator, connection status refresh, creation and connection tests, and
 * connection info per database owner. Only the connection test takes a cancellation token; the
 * creation test does not.
 */
using ObmeDor.Core.Actions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Warehouse;
using ObmeDor.Ssas.Common;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.UI.ModelServers
{
    public interface IConfiguredWarehouseServer : Core.Warehouse.IWarehouseServer
    {
        IPluginRuleSet RuleSet { get; }

        IQuerySqlGenerator GetSqlGenerator(IReadOnlyDatabaseOwner owner);
        IDataTypeNameGenerator GetDataTypeNameGenerator();
        
        void RefreshConnectionStatus();

        ActionResult TestWarehouseCreation();

        ActionResult TestWarehouseConnection(System.Threading.CancellationToken cancellationToken);

        IWarehouseConnectionInfo CreateWarehouseConnectionInfo(IReadOnlyDatabaseOwner databaseOwner);
    }
}
