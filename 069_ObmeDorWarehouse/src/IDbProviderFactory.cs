/*
 * Contract for creating a command already bound to a given connection.
 */
using System.Data.Common;

namespace ObmeDor.Warehouse
{
    public interface IDbProviderFactory
    {
        DbCommand CreateDbCommand(DbConnection connection);
    }
}
