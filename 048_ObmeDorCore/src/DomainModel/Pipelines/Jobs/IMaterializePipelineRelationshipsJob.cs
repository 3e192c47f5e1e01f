/*
 * A job that reports several WarehouseExceptions as a sequence rather than a single exception.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using System.Collections.Generic;
    using Warehouse;

    public interface IMaterializePipelineRelationshipsJob : IJob
    {
        IEnumerable<WarehouseException> WarehouseExceptions { get; }
    }
}
