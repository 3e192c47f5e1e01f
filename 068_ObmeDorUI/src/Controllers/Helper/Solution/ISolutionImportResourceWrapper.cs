/*
 * Wraps a Resource whose dependencies are other wrappers, where ISolutionImportResource uses Guid
 * ids instead.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionImportResourceWrapper : IHasDependencies<ISolutionImportResourceWrapper>
    {
        Resource Resource { get; }
    }
}
