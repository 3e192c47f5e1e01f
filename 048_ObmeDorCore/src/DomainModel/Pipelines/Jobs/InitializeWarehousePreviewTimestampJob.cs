/*
 * Supplies the preview timestamp to the base job, which writes it into the process timestamp
 * table. Only the source of the value differs from the process-timestamp variant.
 */
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <inheritdoc/>
public class InitializeWarehousePreviewTimestampJob : InitializeWarehouseTimestampJob
{
    private readonly IHasPreviewTimeStamp hasPreviewTimeStamp;

    /// <inheritdoc/>
    public InitializeWarehousePreviewTimestampJob(IWarehouseOperationContext warehouseOperationContext, IHasPreviewTimeStamp hasPreviewTimeStamp, ITableIdGenerator tableIdGenerator) : base(warehouseOperationContext, tableIdGenerator)
    {
        this.hasPreviewTimeStamp = hasPreviewTimeStamp;
    }

    /// <inheritdoc/>
    protected override System.DateTime GetTimestamp()
    {
        // ToDateTimeUtc yields a UTC DateTime, which matches the UTC date-time column that the
        // base job materializes.
        return hasPreviewTimeStamp.Get().ToDateTimeUtc();
    }
}
