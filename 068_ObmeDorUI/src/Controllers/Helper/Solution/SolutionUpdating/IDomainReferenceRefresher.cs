/*
 * Refreshes the domain references of one model resource, synchronously.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution.SolutionUpdating
{
    public interface IDomainReferenceRefresher
    {
        void RefreshDomainReferences(ModelResource modelResource);
    }
}
