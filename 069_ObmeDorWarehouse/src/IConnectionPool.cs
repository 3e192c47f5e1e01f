/*
 * Disposable pool handing out DbConnections inside pooled resource contexts.
 */
using System.Data.Common;

namespace ObmeDor.Warehouse
{
    using System;
    using Pelvazo.Pooling;

    public interface IConnectionPool : IDisposable
    {
        IPooledResourceContext<DbConnection> GetConnection();
    }
}
