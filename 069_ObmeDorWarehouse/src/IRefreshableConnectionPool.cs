/*
 * Connection pool that adds a parameterless RefreshConnections operation.
 */
namespace ObmeDor.Warehouse
{
    using System;

    public interface IRefreshableConnectionPool : IConnectionPool, IDisposable
    {
        void RefreshConnections();
    }
}
