/*
 * Checks, per organization and principal, whether solution editing may be enabled and whether
 * modification is allowed while it is enabled; the Ensure method returns void, unlike the two
 * boolean checks.
 */
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionModificationPermissionChecker
    {
        void EnsureUserCanEnableSolutionEditing(IOrganization organization, SecurityPrincipal user);

        bool CanEnableSolutionEditing(IOrganization organization, SecurityPrincipal user);

        bool CanModifyWhenSolutionEditingIsEnabled(IOrganization organization, SecurityPrincipal user);
    }
}
