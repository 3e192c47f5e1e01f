/*
 * Exposes solution modules, in the same shape as ILicensedSolutionModuleProvider.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Solution
{
    public interface ISolutionModuleProvider
    {
        IEnumerable<SolutionModule> Modules { get; }
    }
}
