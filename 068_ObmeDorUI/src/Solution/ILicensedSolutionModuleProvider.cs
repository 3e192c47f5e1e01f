/*
 * Exposes the licensed solution modules as a sequence.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Solution
{
    public interface ILicensedSolutionModuleProvider
    {
        IEnumerable<SolutionModule> Modules { get; }
    }
}
