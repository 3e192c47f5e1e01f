/*
 * Gives a pipeline's dimensions either as plain name strings or as PipelineCubeObjectIdentifier
 * values, one call per pipeline.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IPipelineDimensionNameProvider
    {
        IEnumerable<string> DimensionNames(IPipeline pipeline);

        IEnumerable<PipelineCubeObjectIdentifier> GetDimensionIdentifiers(IPipeline pipeline);
    }
}
