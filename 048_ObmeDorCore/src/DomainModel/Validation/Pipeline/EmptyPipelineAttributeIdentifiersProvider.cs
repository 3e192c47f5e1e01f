/*
 * Attribute identifier provider that returns nothing for any pipeline. Its argument is never read,
 * so even null gives an empty sequence.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    using System.Collections.Generic;
    using System.Linq;
    using ObmeDor.Core.DomainModel.Pipelines;

    public class EmptyPipelineAttributeIdentifiersProvider : IPipelineAttributeIdentifiersProvider
    {
        public IEnumerable<PipelineCubeObjectIdentifier> GetAttributeIdentifiers(IPipeline pipeline)
        {
            return Enumerable.Empty<PipelineCubeObjectIdentifier>();
        }
    }
}
