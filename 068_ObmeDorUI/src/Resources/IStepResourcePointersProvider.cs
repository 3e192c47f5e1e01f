/*
 * Produces the resource pointers that a single pipeline step state refers to.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.UI.Resources
{
    public interface IStepResourcePointersProvider
    {
        IEnumerable<IResourcePointer> GetResourcePointers(IStepState step);
    }
}
