/*
 * Builds a wired MS SQL Server command executor for one server connection. Each call makes a fresh
 * query reader, query executor, SQL generators and connection factory around that connection info.
 * Only the four constructor dependencies are shared by every executor this factory creates.
 * Connections pass through a timeout-retry decorator and then an exception-handling decorator. The
 * finished executor is wrapped once more by an exception-handling executor. The file also adds an
 * extension that classifies a SqlException as retryable by its error number.
 */
using System.Data.SqlClient;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Security;
using Pelvazo.Utilities;

namespace ObmeDor.Warehouse.MsSqlServer
{
	/// <summary>
	/// Registered as a single container instance, so the constructor dependencies live as long as
	/// the container.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IMsSqlServerServerCommandExecutorFactory) })]
	public class MsSqlServerServerCommandExecutorFactory : IMsSqlServerServerCommandExecutorFactory
	{
		public MsSqlServerServerCommandExecutorFactory(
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

		// The query executor and the command executor share one ServerQueryExecutor, and so one
		// connection pool.
		public IMsSqlServerServerCommandExecutor CreateCommandExecutor(MsSqlServerServerConnectionInfo serverConnectionInfo)
		{
			ISqlQueryDataReader sqlQueryDataReader = new MsSqlServerQueryDataReader(_sqlDataTypeConverter);
			var sqlQueryExecutor = new SqlQueryExecutor(sqlQueryDataReader, _dbCommandFactory);

			var identifierSqlGenerator = new MsSqlServerIdentifierSqlGenerator();
			var dataTypeNameGenerator = new MsSqlServerQueryDataTypeNameGenerator();
			var warehouseQuerySqlGenerator = new MsSqlServerWarehouseQuerySqlGenerator(identifierSqlGenerator, MsSqlServerWarehouseSchemaInfo.Default, dataTypeNameGenerator);

			var connectionFactory = new MsSqlServerServerConnectionFactory(serverConnectionInfo, _impersonationContext);
			// The pool factory gets both the decorated factory and the plain one it wraps.
			IConnectionFactory decoratedConnectionFactory = CreateDecoratedConnectionFactory(connectionFactory);
			var serverQueryExecutor = new ServerQueryExecutor(sqlQueryExecutor, new RefreshableConnectionPoolFactory(decoratedConnectionFactory, connectionFactory));
			var serverCommandExecutor = new ServerCommandExecutor(serverQueryExecutor, identifierSqlGenerator);

			return new ExceptionHandlingMsSqlServerServerCommandExecutor(
				new MsSqlServerServerCommandExecutor(warehouseQuerySqlGenerator, 
					new WindowsCollationNameGenerator(), serverQueryExecutor, serverCommandExecutor),
				new MsSqlServerWarehouseExceptionHandlingStrategy());
		}

		// The retry decorator wraps the inner factory first. The exception-handling decorator
		// outside it therefore sees only failures that the retry layer passes on.
		private IConnectionFactory CreateDecoratedConnectionFactory(IConnectionFactory innerConnectionFactory)
		{
			return new MsSqlServerWarehouseExceptionHandlingConnectionFactory(
				new MsSqlServerTimeoutRetryConnectionFactory(innerConnectionFactory, _delayer, 5, 1000));
		}

		private readonly IDbCommandFactory _dbCommandFactory;
		private readonly IMsSqlServerSqlDataTypeConverter _sqlDataTypeConverter;
		private readonly ISqlServerImpersonationContext _impersonationContext;
		private readonly IDelayer _delayer;
	}

	public static class SqlExceptionExtensions
	{
		/// <summary>
		/// True when the exception's Number appears in MsSqlServerErrorCodes.RetryableErrorCodes.
		/// </summary>
		public static bool IsRetryable(this SqlException ex)
		{
			return ex.Number.IsIn(MsSqlServerErrorCodes.RetryableErrorCodes);
		}
	}
}
