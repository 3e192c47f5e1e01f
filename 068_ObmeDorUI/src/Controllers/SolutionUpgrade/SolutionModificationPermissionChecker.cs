/*
 * Answers two questions: whether a user may turn on solution editing in an organisation, and
 * whether they may modify solution resources once editing is on. Support and system users pass
 * both checks. Other users are judged by the licence's editing tier through the security service,
 * except that a core switch makes the enable check depend only on the edit-solutions permission.
 * EnsureUserCanEnableSolutionEditing is the throwing form of the enable check, called before
 * read-only flags are changed across a solution.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Licensing.LicenseProvider;
using GalveDor.Core.Licensing.New;
using SecurityException = GarmeFen.Core.Security.SecurityException;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

[SingleInstance(As = [typeof(ISolutionModificationPermissionChecker)])]
public class SolutionModificationPermissionChecker : ISolutionModificationPermissionChecker
{
    private readonly ISecurityService                         _securityService;
    private readonly ILicenseStore                            _licenseStore;

    public SolutionModificationPermissionChecker
    (
        ISecurityService       securityService,
        ILicenseStore          licenseStore
    )
    {
        _securityService       = securityService;
        _licenseStore          = licenseStore;            
    }
        
    public void EnsureUserCanEnableSolutionEditing(IOrganization organization, SecurityPrincipal user) 
    {
        // Throws SecurityException with a localised message when the check fails, and returns
        // normally otherwise.
        if (!CanEnableSolutionEditing(organization, user))
        {
            throw new SecurityException("Current user doesn't have enough permission to allow modifications on solutions",
                UI.Localization.ModelText.Error_NoPermissionToEnableSolutionEditing);
        }
    }

    /// <summary>
    /// The licence is read on every call, so a change of tier takes effect on the next check.
    /// </summary>
    public bool CanEnableSolutionEditing(IOrganization organization, SecurityPrincipal user)
    {
        if(User.IsSupportOrSystemUser(user))
        {
            return true;
        }

        // With the switch on, the licence tier is ignored entirely. For example, under a None
        // tier, a user with EditSolutions can still enable editing.
        if (CoreSwitch.BypassEnableEditingSolutionCheck.Enabled)
        {
            return _securityService.CanPerform(organization, ResourceDesignPermissionAction.EditSolutions, user);
        }

        // Without the bypass switch the licence tier decides: None refuses everyone, PartnersOnly needs
        // partner design access and ModelDesigners needs the edit-solutions permission. An unknown tier
        // throws rather than silently refusing.
        return _licenseStore.GetLicense().EnableEditingSolution switch
        {
            EnableEditingSolution.None => false,
            EnableEditingSolution.PartnersOnly => _securityService.CanPerform(organization, PartnerPermissionAction.DesignAccess, user),
            EnableEditingSolution.ModelDesigners => _securityService.CanPerform(organization,
                ResourceDesignPermissionAction.EditSolutions, user),
            _ => throw new ArgumentOutOfRangeException(),
        };
    }

    public bool CanModifyWhenSolutionEditingIsEnabled(IOrganization organization, SecurityPrincipal user)
    {
        // Support and system users pass whatever the licence tier.
        if(User.IsSupportOrSystemUser(user))
        {
            return true;
        }

        // Unlike enabling, modifying under a ModelDesigners licence needs no permission at all once
        // editing is on, and the bypass switch plays no part here.
        return _licenseStore.GetLicense().EnableEditingSolution switch
        {
            EnableEditingSolution.None => false,
            EnableEditingSolution.PartnersOnly => _securityService.CanPerform(organization, PartnerPermissionAction.DesignAccess, user),
            EnableEditingSolution.ModelDesigners => true,
            _ => throw new ArgumentOutOfRangeException(),
        };
    }
}
