/*
 * Gates an MVC request on two checks: it runs a diagnostics check against the supplied
 * configuration and then an organization profile check, in that order. Both checkers come from the
 * constructor, which rejects null for either one so that Initialize can call them without testing.
 */
using Pelvazo.Attributes;
using GarmeFen.Portal.Pages.Diagnostics;
using System;
using System.Web.Mvc;

namespace GarmeFen.Portal.Controllers;

public class MvcRequestInitializer : IMvcRequestInitializer
{
    private readonly IDiagnosticsChecker _diagnosticsChecker;
    private readonly IOrganizationProfileChecker _organizationProfileChecker;

    public MvcRequestInitializer([NotNull] IDiagnosticsChecker diagnosticsChecker, [NotNull] IOrganizationProfileChecker organizationProfileChecker)
    {
        if (diagnosticsChecker == null)
        {
            throw new ArgumentNullException(nameof(diagnosticsChecker));
        }

        if (organizationProfileChecker == null)
        {
            throw new ArgumentNullException(nameof(organizationProfileChecker));
        }

        _diagnosticsChecker = diagnosticsChecker;
        _organizationProfileChecker = organizationProfileChecker;
    }

    /// <summary>
    /// The diagnostics check runs before the profile check, and the method returns null once both
    /// calls come back.
    /// </summary>
    public ActionResult Initialize(DiagnosticsConfig diagnostics)
    {
        _diagnosticsChecker.EnsureDiagnosticsPass(diagnostics);
        _organizationProfileChecker.EnsureOrganizationProfile();
        return null;
    }
}
