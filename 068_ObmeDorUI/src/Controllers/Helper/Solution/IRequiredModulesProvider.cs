/*
 * Exposes the required solution modules as a read-only list.
 */
using System.Collections.Generic;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface IRequiredModulesProvider
    {
        IReadOnlyList<SolutionModule> Modules { get; }
    }
}
