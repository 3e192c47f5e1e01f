/*
 * Lists licensed solutions and answers two questions per solution key: whether it is
 * auto-deployable and whether all-user access should be enabled on roles.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface IAutoDeployableSolutionProvider
    {
        IEnumerable<SolutionInfo> LicensedSolutions();
        bool IsAutoDeployableSolution(string solutionKey);
        bool ShouldEnableAllUserAccessOnRoles(string solutionKey);
    }
}
