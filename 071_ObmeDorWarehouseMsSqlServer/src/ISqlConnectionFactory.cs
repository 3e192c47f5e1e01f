/*
 * Abstracts opening SQL Server connections so that callers receive a connection that is already
 * open.
 */
using System.Data.SqlClient;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public interface ISqlConnectionFactory
    {
        SqlConnection OpenConnection(string connectionString);
    }
}
