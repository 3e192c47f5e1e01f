/*
 * Runs the main page's startup checks, but only on the first load and not on a postback: it has
 * the injected diagnostics checker verify the Portal diagnostics configuration, then has the
 * profile checker ensure the organization profile.
 */
using GarmeFen.Portal.Pages.Diagnostics;

namespace GarmeFen.Portal.Pages
{
    public class MainPageRequestInitializer
    {
        private readonly IDiagnosticsChecker _diagnosticsChecker;
        private readonly IOrganizationProfileChecker _organizationProfileChecker;

        public MainPageRequestInitializer(IDiagnosticsChecker diagnosticsChecker, IOrganizationProfileChecker organizationProfileChecker)
        {
            this._diagnosticsChecker = diagnosticsChecker;
            this._organizationProfileChecker = organizationProfileChecker;
        }

        public void PreInit(bool isPostBack)
        {
            if (!isPostBack)
            {
                // Diagnostics run before the profile check; what happens when either check fails
                // is decided by its checker.
                EnsureDiagnosticsPass();
                EnsureOrganizationProfile();
            }
        }

        private void EnsureDiagnosticsPass()
        {
            this._diagnosticsChecker.EnsureDiagnosticsPass(DiagnosticsConfig.Portal);
        }

        private void EnsureOrganizationProfile()
        {
            _organizationProfileChecker.EnsureOrganizationProfile();
        }
    }
}
