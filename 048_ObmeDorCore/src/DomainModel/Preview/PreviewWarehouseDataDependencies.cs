/*
 * Decorates warehouse operation dependencies so that script dependencies with a current preview
 * are dropped.
 */
using ObmeDor.Core.DomainModel.Processing;

namespace ObmeDor.Core.DomainModel.Preview;

internal class PreviewWarehouseDataDependencies : IWarehouseOperationWithDependencies
{
    private readonly IWarehouseOperationWithDependencies _innerWarehouseDataDependencies;
    private readonly IWarehousePreviewStateLookup _warehousePreviewStateLookup;

    public PreviewWarehouseDataDependencies(IWarehouseOperationWithDependencies innerWarehouseDataDependencies,
        IWarehousePreviewStateLookup warehousePreviewStateLookup)
    {
        _innerWarehouseDataDependencies = innerWarehouseDataDependencies;
        _warehousePreviewStateLookup = warehousePreviewStateLookup;
    }

    public IDomainObject DomainObject => _innerWarehouseDataDependencies.DomainObject;

    public IWarehouseOperationNodes Dependencies
    {
        get
        {
            var innerDependenciesNodes = _innerWarehouseDataDependencies.Dependencies;

            // Recomputed on every read with CancellationToken.None. Pipeline dependencies pass
            // through unchanged; only data scripts whose preview is stale are kept.
            var dependencies = innerDependenciesNodes.DataScripts
                .Where(dataScript =>
                    _warehousePreviewStateLookup.IsPreviewStaleForScript(dataScript, CancellationToken.None))
                .ToArray();
            return new WarehouseOperationNodes(dependencies, innerDependenciesNodes.Pipelines);
        }
    }

    /// <summary>
    /// Visitors see the inner operation, not this decorator.
    /// </summary>
    public void Accept(IWarehouseOperationVisitor visitor) => _innerWarehouseDataDependencies.Accept(visitor);

    public T Accept<T>(IWarehouseOperationVisitor<T> visitor) => _innerWarehouseDataDependencies.Accept(visitor);
}
