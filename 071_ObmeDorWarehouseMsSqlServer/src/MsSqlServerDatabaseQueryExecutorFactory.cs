/*
 * Builds one query executor for each warehouse connection. A SqlQueryExecutor reads results
 * through MsSqlServerQueryDataReader. A DatabaseQueryExecutor runs it over a refreshable pool of
 * decorated connection factories, and RetryingSqlDatabaseQueryExecutor wraps the whole. The
 * injected dependencies are shared by every executor this factory creates.
 */
using Autofac.AttributeExtensions;
using Pelvazo.FeatureSwitching;
using ObmeDor.Core;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Warehouse.MsSqlServer
{
    [SingleInstance]
    internal class MsSqlServerDatabaseQueryExecutorFactory
    {
        private readonly ISqlServerImpersonationContext _impersonationContext;
        private readonly IDbCommandFactory _dbCommandFactory;
        private readonly IMsSqlServerSqlDataTypeConverter _sqlDataTypeConverter;
        private readonly IDelayer _delayer;

        public MsSqlServerDatabaseQueryExecutorFactory(
            ISqlServerImpersonationContext impersonationContext,
            IDbCommandFactory dbCommandFactory, 
            IMsSqlServerSqlDataTypeConverter sqlDataTypeConverter,
            IDelayer delayer)
        {
            _impersonationContext = impersonationContext;
            _dbCommandFactory = dbCommandFactory;
            _sqlDataTypeConverter = sqlDataTypeConverter;
            _delayer = delayer;
        }

        public IDatabaseQueryExecutor CreateDatabaseQueryExecutor(MsSqlServerWarehouseConnectionInfo serverConnectionInfo)
        {
            var queryExecutor = new SqlQueryExecutor(
                new MsSqlServerQueryDataReader(
                    _sqlDataTypeConverter), _dbCommandFactory);

            var connectionFactory =
                new MsSqlServerDatabaseConnectionFactory(serverConnectionInfo.DatabaseConnectionInfo, _impersonationContext);

            var decoratedConnectionFactory = CreateDecoratedConnectionFactory(connectionFactory);

            // The pool factory receives the undecorated factory as well. That factory also
            // implements ICanClearDriverConnectionPool.
            return new RetryingSqlDatabaseQueryExecutor(
                new DatabaseQueryExecutor(
                    queryExecutor,
                    new RefreshableConnectionPoolFactory(decoratedConnectionFactory, connectionFactory)),
                _delayer);
        }

        /// <summary>
        /// Exception handling wraps the timeout-retry layer, which wraps the raw factory, so
        /// retries happen before any exception is translated. The values 5 and 1000 are passed
        /// through with the delayer.
        /// </summary>
        private IConnectionFactory CreateDecoratedConnectionFactory(IConnectionFactory innerConnectionFactory) =>
            new MsSqlServerWarehouseExceptionHandlingConnectionFactory(
                new MsSqlServerTimeoutRetryConnectionFactory(
                    innerConnectionFactory, _delayer, 5, 1000));
    }
}
