/*
 * Supplies the pipelines a refresh job targets, with a per-pipeline check on whether their data
 * source columns get updated.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.ModelUpdating.Jobs
{
    public interface IRefreshAndUpdateDataSourceColumnsConfiguration
    {
        IEnumerable<IPipeline> TargetPipelines { get; }

        bool ShouldUpdateDataSourceColumns(IPipeline pipeline);
    }
}
