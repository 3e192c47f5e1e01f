/*
 * Hierarchy identifier provider that returns an empty sequence for every pipeline. The pipeline
 * argument is never read, so null also works.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    using System.Collections.Generic;
    using System.Linq;
    using ObmeDor.Core.DomainModel.Pipelines;

    public class EmptyPipelineHierarchyIdentifiersProvider : IPipelineHierarchyIdentifiersProvider
    {
        public IEnumerable<PipelineCubeObjectIdentifier> GetHierarchyIdentifiers(IPipeline pipeline)
        {
            return Enumerable.Empty<PipelineCubeObjectIdentifier>();
        }
    }
}
