using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    /// <summary>
    /// Deletes destination resources that have no match in the source and returns those deleted.
    /// </summary>
    public interface IResourceTreeSynchronizer
    {
        IReadOnlyList<Resource> DeleteDestinationResourcesNotInSource(IEnumerable<Resource> sourceResources, IEnumerable<Resource> destinationResources);
    }
}
