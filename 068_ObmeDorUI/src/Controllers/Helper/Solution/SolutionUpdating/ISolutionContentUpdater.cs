/*
 * Asynchronously updates a solution from a model resource and analytics resources; the model
 * resource may be null, and a token allows cancellation.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution.SolutionUpdating
{
    public interface ISolutionContentUpdater
    {
        Task UpdateSolution(ModelResource? modelResource, IEnumerable<Resource> analyticsResources, CancellationToken cancellationToken);
    }
}
