/*
 * Produces the resource pointers tied to a given pipeline state, as a sequence that can be empty.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources
{
    public interface IPipelineDependentPipelineResourcePointersProvider
    {
        IEnumerable<IResourcePointer> GetResourcePointers(IPipelineState pipeline);
    }
}
