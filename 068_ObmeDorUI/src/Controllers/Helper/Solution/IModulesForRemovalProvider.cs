/*
 * Exposes the solution modules marked for removal as an enumerable sequence.
 */
using System.Collections.Generic;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface IModulesForRemovalProvider
    {
        IEnumerable<SolutionModule> ModulesForRemoval { get; }
    }
}
