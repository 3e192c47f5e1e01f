/*
 * Gives the pool's connection ceiling and a check for each connection.
 */
using System.Data.Common;

namespace ObmeDor.Warehouse
{
    public interface IConnectionPoolConfiguration
    {
        int MaxConnections { get; }

        bool ValidateConnection(DbConnection connection);
    }
}
