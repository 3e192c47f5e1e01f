using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// Provides composite keys that should be on a table for indexing.
    /// </summary>
    public interface ICompositeKeysProvider
    {
        /// <summary>
        /// Gets the composite keys (column sets) for indexing.
        /// </summary>
        /// <param name="pipeline">The pipeline.</param>
        /// <param name="pipelineSchema">The pipeline schema.</param>
        /// <returns>The composite keys (column sets) for indexing.</returns>
        IEnumerable<CompositeKey> GetCompositeKeys(IPipeline pipeline, IPipelineTableSchema pipelineSchema, bool cubeOnly = false);
    }
}
