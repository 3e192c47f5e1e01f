/*
 * Builds composite keys in three ways: the two Pk variants read a given table schema, and the Fk
 * variant needs only the pipeline.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface ICompositeKeysFactory
    {
        IEnumerable<CompositeKey> GetPkCompositeKeys(IPipeline pipeline, IPipelineTableSchema pipelineSchema);
        IEnumerable<CompositeKey> GetPkLiteModeCompositeKeys(IPipeline pipeline, IPipelineTableSchema pipelineSchema);
        IEnumerable<CompositeKey> GetFkCompositeKeys(IPipeline pipeline);
    }
}
