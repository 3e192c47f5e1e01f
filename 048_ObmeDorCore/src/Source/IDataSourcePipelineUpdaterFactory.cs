/*
 * Builds the pipeline updater for one given pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.DataSource.Schema;
using ObmeDor.Core.IncrementalLoad.Auto;

namespace ObmeDor.Core.Source;

public interface IDataSourcePipelineUpdaterFactory
{
    IDataSourcePipelineUpdater Create(IPipeline pipeline);
}
