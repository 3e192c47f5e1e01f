/*
 * Declares adding an index with an id and a name to a pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines.Indexes;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAddsIndex
{
    void AddIndex(IPipeline pipeline, PipelineIndexId indexId, string indexName);
}
