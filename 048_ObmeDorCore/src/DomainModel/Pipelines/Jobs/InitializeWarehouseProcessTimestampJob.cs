/*
 * Supplies the process timestamp to the base job, which writes it into the process timestamp
 * table. The preview variant differs only in where the value comes from.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <inheritdoc/>
public class InitializeWarehouseProcessTimestampJob : InitializeWarehouseTimestampJob
{
    private readonly IHasProcessTimestamp hasProcessTimestamp;

    /// <inheritdoc/>
    public InitializeWarehouseProcessTimestampJob(IWarehouseOperationContext warehouseOperationContext, IHasProcessTimestamp hasProcessTimestamp, ITableIdGenerator tableIdGenerator) : base(warehouseOperationContext, tableIdGenerator)
    {
        this.hasProcessTimestamp = hasProcessTimestamp;
    }

    /// <inheritdoc/>
    protected override System.DateTime GetTimestamp()
    {
        // Converting with ToDateTimeUtc keeps the value in UTC, as required by the column type the
        // base job declares.
        return hasProcessTimestamp.Get().ToDateTimeUtc();
    }
}
