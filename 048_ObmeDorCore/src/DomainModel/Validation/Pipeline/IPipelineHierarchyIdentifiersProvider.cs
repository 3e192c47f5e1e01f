/*
 * Lists PipelineCubeObjectIdentifier values for the hierarchies of one given pipeline.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IPipelineHierarchyIdentifiersProvider
    {
        IEnumerable<PipelineCubeObjectIdentifier> GetHierarchyIdentifiers(IPipeline pipeline);
    }
}
