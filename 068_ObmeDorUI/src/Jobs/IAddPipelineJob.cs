/*
 * Contract for a job that adds one pipeline for a source table. Pipeline and Exception may both be
 * null, so callers check them rather than assume a pipeline was made.
 */
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    public interface IAddPipelineJob : IJob
    {
        VirtualTableId TableId { get; }

        [CanBeNull]
        IPipeline<IFromDataSourceTableLoader> Pipeline { get; }

        [CanBeNull]
        System.Exception Exception { get; }
    }
}
