/*
 * Opens SQL Server connections from a connection string. Autofac registers one shared instance,
 * exposed only as ISqlConnectionFactory.
 */
using System.Data.SqlClient;
using Autofac.AttributeExtensions;

namespace ObmeDor.Warehouse.MsSqlServer
{
    [SingleInstance(As = new[] { typeof(ISqlConnectionFactory) })]
    public class SqlConnectionFactory : ISqlConnectionFactory
    {
        public SqlConnection OpenConnection(string connectionString)
        {
            var connection = new SqlConnection(connectionString);
            // The caller gets a live connection and must dispose it, and any error from opening it
            // surfaces from this call.
            connection.Open();
            return connection;
        }
    }
}
