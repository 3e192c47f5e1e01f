/*
 * Flags for where an index is placed, so Staging is 1, Warehouse is 2, and both together are 3.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Indexes
{
    using System;

    [Flags]
    public enum PipelineIndexLocation
    {
        None = 0,
        Staging = 1 << 0,
        Warehouse = 1 << 1
    }
}
