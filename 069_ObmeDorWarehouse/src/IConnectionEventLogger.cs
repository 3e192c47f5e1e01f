/*
 * Log takes a connection and hands back a disposable handle for it.
 */
using System;
using System.Data.Common;

namespace ObmeDor.Warehouse
{
    public interface IConnectionEventLogger
    {
        IDisposable Log(DbConnection connection);
    }
}
