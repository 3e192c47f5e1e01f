/*
 * Dimension provider that yields no names and no identifiers. Both iterators end immediately
 * without reading the pipeline argument, so null is accepted.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    using System.Collections.Generic;
    using ObmeDor.Core.DomainModel.Pipelines;

    public class EmptyPipelineDimensionNameProvider : IPipelineDimensionNameProvider
    {
        public IEnumerable<string> DimensionNames(IPipeline pipeline)
        {
            yield break;
        }

        public IEnumerable<PipelineCubeObjectIdentifier> GetDimensionIdentifiers(IPipeline pipeline)
        {
            yield break;
        }
    }
}
