/*
 * Turns a warehouse server state into summary nodes for display. Build dispatches on the state's
 * variant through Match to one of four per-kind methods. Each method yields two categories in
 * order: a connection table that starts with a localized server type row, then an options table
 * holding only the bulk copy batch size. For the two provisioned kinds, the server name comes from
 * a provider looked up by organization; the on-prem SQL and ByoAzureSql kinds read it, with
 * authentication and credentials, from the state. The per-kind methods are iterators, so rows are
 * built only when the result is enumerated.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using Pelvazo.Cryptography;
using ObmeDor.UI.Localization;
using ObmeDor.UI.ModelServers;
using ObmeDor.Warehouse.AzureSql;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer
{
    /// <summary>
    /// Registered with Autofac as one shared instance exposed as IWarehouseServerSummaryBuilder, so
    /// its injected providers serve every caller.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IWarehouseServerSummaryBuilder) })]
    public class WarehouseServerSummaryBuilder : IWarehouseServerSummaryBuilder
    {
        public WarehouseServerSummaryBuilder(
            IProvisionedAzureSqlConnectionInfoProvider provisionedAzureSqlConnectionInfoProvider,
            IProvisionedMsSqlServerConnectionInfoProvider provisionedMsSqlServerConnectionInfoProvider,
            IKeyProvider keyProvider)
        {
            _provisionedAzureSqlConnectionInfoProvider = provisionedAzureSqlConnectionInfoProvider;
            _provisionedMsSqlServerConnectionInfoProvider = provisionedMsSqlServerConnectionInfoProvider;
            _keyProvider = keyProvider;
        }

        /// <inheritdoc />
        public IEnumerable<ISummaryNode> Build(IWarehouseServerState serverState,
            OrganizationId organizationId)
        {
            // Match takes one handler per case, in this order: on-prem SQL, provisioned Azure SQL,
            // provisioned SQL Server, ByoAzureSql. A provider lookup sits inside its lambda and is
            // evaluated as soon as that handler runs. This happens before the summary rows, which
            // wait for enumeration.
            return serverState.Match(SqlServerSummary,
                provisionedAzure =>
                    ProvisionedAzureSummary(provisionedAzure,
                        _provisionedAzureSqlConnectionInfoProvider.GetConnectionInfo(organizationId)),
                provisionedSql =>
                    ProvisionedSqlSummary(provisionedSql,
                        _provisionedMsSqlServerConnectionInfoProvider.GetConnectionInfo(organizationId)),
                ByoAzureSqlSummary);
        }

        private IEnumerable<ISummaryNode> SqlServerSummary(IMsSqlServerWarehouseServerState state)
        {
            var connectionInfo = state.ConnectionInfo;
            var warehouseServerType = WarehouseServerType.OnPremSql;
            // Rows follow a fixed order, and WarehouseConnection later puts the server type row in
            // front. With Sql authentication, the table reads server type, server, authentication,
            // user name, password.
            var connectionRows = new List<ITableRowNode>
            {
                Server(connectionInfo.Server), Authentication(connectionInfo.Authentication)
            };
            connectionRows.AddRange(CredentialsSummary(connectionInfo, _keyProvider));

            yield return WarehouseConnection(warehouseServerType, connectionRows);
            yield return WarehouseOptions(new[] { BulkCopyBatchSize(state.BulkCopyBatchSize) });
        }

        // Only Sql and Windows (a given account) authentication yield user name and password rows. Any
        // other mode yields no rows, so its summary shows just server and authentication.
        private static IEnumerable<PropertyRowNode> CredentialsSummary(MsSqlServerServerConnectionInfo connectionInfo,
            IKeyProvider keyProvider)
        {
            switch (connectionInfo.Authentication)
            {
                case DatabaseAuthentication.Sql:
                case DatabaseAuthentication.Windows:
                    yield return UserName(connectionInfo.UserName);
                    yield return Password(keyProvider, connectionInfo.Password);
                    break;
            }
        }

        private static IEnumerable<ISummaryNode> ProvisionedAzureSummary(IProvisionedAzureSqlWarehouseServerState state,
            IProvisionedAzureSqlServerConnectionInfo connectionInfo)
        {
            var warehouseServerType = WarehouseServerType.ProvisionedAzureSql;
            // The server name comes from the provider's connection info for the organization,
            // while the state supplies only the batch size.
            yield return WarehouseConnection(warehouseServerType, new[] { Server(connectionInfo.Server) });
            yield return WarehouseOptions(new[] { BulkCopyBatchSize(state.BulkCopyBatchSize) });
        }

        private static IEnumerable<ISummaryNode> ProvisionedSqlSummary(IProvisionedMsSqlServerWarehouseServerState state,
            MsSqlServerProvisionedServerConnectionInfo connectionInfo)
        {
            var warehouseServerType = WarehouseServerType.ProvisionedMsSql;
            yield return WarehouseConnection(warehouseServerType, new[] { Server(connectionInfo.Server) });
            yield return WarehouseOptions(new[] { BulkCopyBatchSize(state.BulkCopyBatchSize) });
        }

        private IEnumerable<ISummaryNode> ByoAzureSqlSummary(IByoAzureSqlWarehouseServerState state)
        {
            var connectionInfo = state.ConnectionInfo;
            var warehouseServerType = WarehouseServerType.ByoAzureSql;
            // Unlike the on-prem SQL summary, this one always adds user name and password rows,
            // whatever the authentication mode.
            yield return WarehouseConnection(warehouseServerType,
                new[]
                {
                    Server(connectionInfo.Server), Authentication(connectionInfo.Authentication),
                    UserName(connectionInfo.UserName), Password(_keyProvider, connectionInfo.Password)
                });
            yield return WarehouseOptions(new[] { BulkCopyBatchSize(state.BulkCopyBatchSize) });
        }

        private static CategoryNode WarehouseConnection(WarehouseServerType serverType,
            IEnumerable<ITableRowNode> summary)
        {
            // The server type row always comes first, ahead of the caller's rows, and shows the
            // type through GetLocalized.
            var caption = ModelServerText.WarehouseConnection_Heading;
            var rows = new List<ITableRowNode>
            {
                new PropertyRowNode(ModelServerText.ServerType,
                    new ValueNode(serverType.GetLocalized()))
            };

            rows.AddRange(summary);

            return Category(caption, rows);
        }

        private static PropertyRowNode Server(string server)
        {
            return new PropertyRowNode(ModelServerText.Server_InputCaption, new StringNode(server));
        }

        // Takes Enum so that both DatabaseAuthentication and AzureSqlAuthentication values fit;
        // the row shows the value's localized text.
        private static PropertyRowNode Authentication(Enum authenticationMethod)
        {
            return new PropertyRowNode(ModelServerText.Label_Authentication,
                new ValueNode(authenticationMethod.GetLocalized()));
        }

        private static PropertyRowNode UserName(string userName)
        {
            return new PropertyRowNode(ModelServerText.UserName_InputCaption, new StringNode(userName));
        }

        private static PropertyRowNode Password(IKeyProvider keyProvider, string password)
        {
            // The password value comes from PasswordNode.Create with the key provider, unlike the
            // user name, which is a plain StringNode.
            var node = PasswordNode.Create(keyProvider, password);
            return new PropertyRowNode(ModelServerText.Password_InputCaption, node);
        }

        private static CategoryNode WarehouseOptions(IEnumerable<ITableRowNode> options)
        {
            return Category(ModelServerText.WarehouseOptions_Heading, options);
        }

        private static PropertyRowNode BulkCopyBatchSize(int batchSize)
        {
            // An int formatted with a provider and no format string uses the general format. So
            // 5000 shows as "5000", with no group separators.
            return new PropertyRowNode(ModelServerText.BulkCopyBatchSize,
                new ValueNode(batchSize.ToString(CurrentCultures.Formatting)));
        }

        private static CategoryNode Category(string caption, IEnumerable<ITableRowNode> summary)
        {
            // Every category wraps its rows in a single TableNode under the given caption.
            return new CategoryNode(caption, new TableNode(summary));
        }

        #region private instance fields

        // Assigned only in the constructor and never changed afterwards.
        private IProvisionedAzureSqlConnectionInfoProvider _provisionedAzureSqlConnectionInfoProvider;
        private IProvisionedMsSqlServerConnectionInfoProvider _provisionedMsSqlServerConnectionInfoProvider;
        private IKeyProvider _keyProvider;

        #endregion
    }
}
