/*
 * Maps one resource to the solution modules associated with it, returned as an enumerable.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Solution;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface IResourceSolutionModuleProvider
    {
        IEnumerable<SolutionModule> ResourceModules(Resource resource);
    }
}
