/*
 * Internal factory that makes one configure-from-source job for a single pipeline loaded from a
 * data-source table.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
    internal interface IConfigurePipelineFromSourceJobFactory
    {
        IConfigurePipelineFromSourceJob CreateJob(IPipeline<IFromDataSourceTableLoader> pipeline);
    }
}
