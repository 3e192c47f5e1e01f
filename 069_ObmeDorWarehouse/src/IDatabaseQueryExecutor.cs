/*
 * Adds the query commands, disposal, and access to a pooled connection context.
 */
using System;
using System.Data.Common;
using Pelvazo.Pooling;

namespace ObmeDor.Warehouse
{
    public interface IDatabaseQueryExecutor 
        : IDatabaseQueryExecutorCommands, IDisposable
    {
        IPooledResourceContext<DbConnection> GetConnectionContext();
    }
}
