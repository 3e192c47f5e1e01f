/*
 * Lets warehouse queries be cancelled per warehouse. RunInCancellationContext fetches or creates a
 * cancellation context for the warehouse, links its token with the caller's token and runs the
 * operation under the linked token. CancelRunningQueries removes that warehouse's context and
 * disposes it, which signals cancellation to every operation running under it. The next run then
 * gets a fresh context from GetOrAdd. When the CancelWarehouseQueriesWhenProcessing switch is off,
 * operations get a context whose token is never cancelled.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel;
namespace ObmeDor.Core.Warehouse
{
    /// <summary>
    /// Registered as a single instance, so all callers share the one context dictionary.
    /// </summary>
    [SingleInstance(As = new[] {typeof (IQueryCancellationContextManager)})]
    public class QueryCancellationContextManager : IDisposable, IQueryCancellationContextManager
    {
        public QueryCancellationContextManager(ILogger logger)
        {
            _log = logger;
            this._contexts = new ConcurrentDictionary<WarehouseIdentifier, WarehouseCancellationContext>();
        }

        public T RunInCancellationContext<T>(Func<CancellationToken, T> operation, WarehouseIdentifier warehouseIdentifier, CancellationToken cancellationToken)
        {
            var warehouseCancellationContext = GetWarehouseOperationContext(warehouseIdentifier);
            var warehouseOperationCancellationToken = warehouseCancellationContext.Token;
            // The linked source is cancelled when either the warehouse token or the caller's token
            // is cancelled. It is disposed after the operation returns or throws.
            using(var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(warehouseOperationCancellationToken, cancellationToken))
            {
                try
                {
                    return operation(cancellationTokenSource.Token);
                }
                catch(OperationCanceledException) when(warehouseOperationCancellationToken.IsCancellationRequested) // Only if cancelled for any other reason should we re-throw.
                {
                    // Only a cancellation seen while the warehouse token is set becomes this
                    // LocalizedException; a cancellation from the caller's token alone propagates
                    // as the original OperationCanceledException.
                    throw new LocalizedException("Operation cancelled because a process started", WarehouseCancellationContextText.Cancelled);
                }
            }
        }

        private IWarehouseCancellationContext GetWarehouseOperationContext(WarehouseIdentifier warehouseIdentifier)
        {
            IWarehouseCancellationContext warehouseCancellationContext;
            if(!ModellerCoreSwitch.CancelWarehouseQueriesWhenProcessing.Enabled)
            {
                warehouseCancellationContext = new NullWarehouseCancellationContext();
                return warehouseCancellationContext;
            }

            // GetOrAdd may run the factory more than once under contention, but only one context
            // is stored per warehouse.
            warehouseCancellationContext = _contexts.GetOrAdd(warehouseIdentifier, CreateNewWarehouseCancellationContext);
            return warehouseCancellationContext;
        }

        public void CancelRunningQueries(WarehouseIdentifier warehouseIdentifier)
        {
            WarehouseCancellationContext warehouseCancellationContext;
            if(_contexts.TryRemove(warehouseIdentifier, out warehouseCancellationContext))
            {
                warehouseCancellationContext.Dispose();
            }
        }

        // Cancels and disposes every stored context but leaves them in the dictionary.
        public void Dispose()
        {
            _contexts.Values.ForEach(context =>
            {
                context.Dispose();
            });
        }

        private WarehouseCancellationContext CreateNewWarehouseCancellationContext(WarehouseIdentifier warehouseIdentifier)
        {
            _log.Debug("Creating new warehouse cancellation context {Server}:{Database}", warehouseIdentifier.Server, warehouseIdentifier.Database);
            return new WarehouseCancellationContext();
        }

        private class WarehouseCancellationContext : IWarehouseCancellationContext, IDisposable
        {
            public void Dispose()
            {
                // Cancel comes before Dispose so that operations holding the token see the
                // cancellation.
                _cts.Cancel();
                _cts.Dispose();
            }

            public CancellationToken Token
            {
                get { return _cts.Token; }
            }
            readonly CancellationTokenSource _cts = new CancellationTokenSource();
        }

        private class NullWarehouseCancellationContext : IWarehouseCancellationContext
        {
            public CancellationToken Token
            {
                get { return CancellationToken.None; }
            }
        }

        private readonly ConcurrentDictionary<WarehouseIdentifier, WarehouseCancellationContext> _contexts;
        private ILogger _log;

        private interface IWarehouseCancellationContext
        {
            CancellationToken Token { get; }
        }
    }
}
