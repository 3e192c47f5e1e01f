/*
 * Supplies one warehouse timestamp per instance for a preview, read from the warehouse on first
 * use.
 */
using System.Threading;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Preview;

[NoAutomaticRegistration]
public class HasPreviewTimeStamp : IHasPreviewTimeStamp
{
    private readonly Lazy<PreviewTimeStamp> _timestamp;

    public HasPreviewTimeStamp(IWarehouseOperationContext warehouseOperationContext)
    {
        // Lazy defers the query to the first Get and returns that same value afterwards; the query
        // runs with CancellationToken.None and cannot be cancelled.
        _timestamp = new Lazy<PreviewTimeStamp>(
            () => new PreviewTimeStamp(warehouseOperationContext.CommandExecutor
                .GetCurrentTimestamp(CancellationToken.None)));
    }

    public PreviewTimeStamp Get() => _timestamp.Value;
}
