using System;
using System.Collections.Generic;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    /// <summary>
    /// One source of the ids of resources an imported solution resource depends on (its parent,
    /// the resources it points to, its data source, ...); <see cref="SolutionImportResource"/> joins them.
    /// </summary>
    public interface IResourceDependenciesProvider
    {
        IEnumerable<Guid> Dependencies { get; }
    }
}
