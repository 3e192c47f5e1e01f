/*
 * Opens and returns a new dependency-injection lifetime scope for solution resources.
 */
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionScopeBuilder
    {
        ILifetimeScope BeginSolutionResourceScope();
    }
}
