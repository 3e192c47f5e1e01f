/*
 * Runs an operation that receives a cancellation token, scoped to a warehouse identifier.
 * CancelRunningQueries targets the queries of one warehouse.
 */
using System;
using System.Threading;
using Pelvazo.Attributes;

namespace ObmeDor.Core.Warehouse;

public interface IQueryCancellationContextManager
{
    T RunInCancellationContext<T>([InstantHandle] Func<CancellationToken, T> operation, WarehouseIdentifier warehouseIdentifier, CancellationToken cancellationToken);
    void CancelRunningQueries(WarehouseIdentifier warehouseIdentifier);
}
