/*
 * Wraps an index id and name in a user pipeline index and adds it to the given pipeline; the class
 * holds no state.
 */
using ObmeDor.Core.DomainModel.Pipelines.Indexes;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public class AddsIndex : IAddsIndex
    {
        public void AddIndex(IPipeline pipeline, PipelineIndexId indexId, string indexName)
        {
            pipeline.AddIndex(new UserPipelineIndex(indexId, indexName));
        }
    }
}
