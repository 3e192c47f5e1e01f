using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using Autofac.AttributeExtensions;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// The commands the warehouse executors run: 069's <see cref="QueryCommandBuilder"/> over the SQL Server
    /// provider factory, so each command carries the warehouse query timeout setting and its own copies of the
    /// parameters.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDbCommandFactory) })]
    public class MsSqlServerDbCommandFactory : IDbCommandFactory
    {
        private readonly QueryCommandBuilder _commandBuilder;

        public MsSqlServerDbCommandFactory(MsSqlServerDbProviderFactory dbProviderFactory)
        {
            _commandBuilder = new QueryCommandBuilder(dbProviderFactory);
        }

        public DbCommand BuildCommand(DbConnection connection, string query, IEnumerable<SqlParameter> parameters) =>
            _commandBuilder.BuildCommand(connection, query, parameters.ToArray());
    }
}
