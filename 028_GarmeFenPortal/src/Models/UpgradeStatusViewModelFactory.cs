/*
 * Builds the upgrade page's view model from hashes of the ordered client scripts and the upgrade
 * style sheets, an escaped return URL, the current progress, and header text from the application
 * information. CreateInitialProgress is public as well and builds the progress part alone.
 */
using GarmeFen.Core;
using GarmeFen.Core.Initialization;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Portal.Pages.Diagnostics;
using Pelvazo.Helpers;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Models;

public class UpgradeStatusViewModelFactory(
    UpgradeStyleSheets upgradeStyleSheets,
    IApplicationUpgradeProgressTracker progressTracker,
    AppStartupStatus startupStatus,
    IFormattedApplicationInformation applicationInformation,
    IUpgradeClientObjectScripts clientObjectScripts
) : IUpgradeStatusViewModelFactory
{
    private UpgradeStyleSheets _upgradeStyleSheets = upgradeStyleSheets;
    private IApplicationUpgradeProgressTracker _progressTracker = progressTracker;
    private AppStartupStatus _startupStatus = startupStatus;
    private IFormattedApplicationInformation _applicationInformation = applicationInformation;
    private IUpgradeClientObjectScripts _clientObjectScripts = clientObjectScripts;

    public UpgradeViewModel Create(string? returnUrl)
    {
        return new UpgradeViewModel()
        {
            ClientObjectsScriptsHash = _clientObjectScripts.OrderedScripts.Hash(),
            AllCssHash = StyleSheet.Hash(_upgradeStyleSheets),
            ReturnUrl = SafeUtils.Safe(returnUrl, (url) => JavaScriptHelper.EscapeForJavaScriptString(url, ['\''])),
            InitialProgress = CreateInitialProgress(),
            HeaderModel = new()
            {
                ApplicationName = _applicationInformation.ApplicationName,
                ApplicationInfo = _applicationInformation.ToString(),
                PageName = DiagnosticText.Title_SystemInitialization
            }
        };
    }

    /// <summary>
    /// Reads the tracker and startup status at call time, so each call is a snapshot. The
    /// application counts as ready only when the initialization status is Complete, regardless of
    /// the tracker's percent.
    /// </summary>
    public InitialUpgradeProgressViewModel CreateInitialProgress()
    {
        return new InitialUpgradeProgressViewModel()
        {
            PercentComplete = _progressTracker.PercentComplete,
            Message = _progressTracker.Message,
            IsApplicationReady = _startupStatus.Status == InitializationStatus.Complete,
            HasFailed = _progressTracker.HasFailed
        };
    }
}
