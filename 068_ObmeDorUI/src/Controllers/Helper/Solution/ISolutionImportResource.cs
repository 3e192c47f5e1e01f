/*
 * Wraps an imported Resource whose dependencies are expressed as Guid ids through
 * IHasDependencies.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionImportResource : IHasDependencies<Guid>
    {
        Resource Resource { get; }
    }
}
