/*
 * Exposes role resources together with their dependencies in one read-only list.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public interface ISolutionRoleResources
    {
        IReadOnlyList<Resource> RoleResourcesAndDependencies { get; }
    }
}
