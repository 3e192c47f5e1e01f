/*
 * Lists PipelineCubeObjectIdentifier values for the attributes of a pipeline, one call per
 * pipeline.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IPipelineAttributeIdentifiersProvider
    {
        IEnumerable<PipelineCubeObjectIdentifier> GetAttributeIdentifiers(IPipeline pipeline);
    }
}
