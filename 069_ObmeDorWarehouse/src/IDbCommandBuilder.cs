/*
 * Contract for turning a connection, query text and SQL parameters into a command.
 */
using System.Data.Common;
using System.Data.SqlClient;

namespace ObmeDor.Warehouse
{
    public interface IDbCommandBuilder
    {
        DbCommand BuildCommand(DbConnection connection, string query, params SqlParameter[] parameters);
    }
}
