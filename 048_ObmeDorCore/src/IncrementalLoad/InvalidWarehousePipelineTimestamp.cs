namespace ObmeDor.Core.IncrementalLoad
{
    /// <summary>
    /// Represents that the pipeline can not create incremental loads properly from the warehouse. Since the pipeline used to be able to create proper timestamps, this means the table must have unexpectedly changed columns. This usually is due to the system being migrated and the user should re-build or fully load
    /// </summary>
    public record InvalidWarehousePipelineTimestamp(IFullLoadReason FullLoadReason) : IWarehousePipelineTimestamp;
}
