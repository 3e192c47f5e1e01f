/*
 * Builds a DbCommand for a connection from query text and SqlClient parameters.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;

namespace ObmeDor.Warehouse
{
    public interface IDbCommandFactory
    {
        DbCommand BuildCommand(DbConnection connection, string query, IEnumerable<SqlParameter> parameters);
    }
}
