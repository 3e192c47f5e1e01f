/*
 * Anonymous endpoints that work before startup has finished. They let a client poll whether the
 * application is ready, read the initial upgrade progress, and load the stylesheet for the upgrade
 * page.
 */
using System.Web.Mvc;
using GarmeFen.Core.Initialization;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Portal.Models;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;
using Pelvazo.Web.Core.StyleSheets;

using InitializationStatus = GarmeFen.Core.Initialization.InitializationStatus;


namespace GarmeFen.Portal.Controllers;

[PelvazoRoute(AllowPreStartup = true, AllowAnonymous = true)]
public class StartupController : Controller
{
    private readonly IUpgradeStatusViewModelFactory _upgradeViewModelFactory;
    private readonly UpgradeStyleSheets             _upgradeStyleSheets;
    private readonly ICachingStyleSheetCompiler     _cachingStyleSheetCompiler;
    private readonly AppStartupStatus               _startupStatus;

    public StartupController(IUpgradeStatusViewModelFactory upgradeViewModelFactory, UpgradeStyleSheets upgradeStyleSheets, ICachingStyleSheetCompiler cachingStyleSheetCompiler, AppStartupStatus startupStatus)
    {
        _upgradeViewModelFactory = upgradeViewModelFactory;
        _upgradeStyleSheets = upgradeStyleSheets;
        _cachingStyleSheetCompiler = cachingStyleSheetCompiler;
        _startupStatus = startupStatus;
    }

    /// <summary>
    /// This returns true only when initialization is Complete; any other status returns false.
    /// </summary>
    [HttpGet]
    public JsonNetResult<bool> IsApplicationReady() => 
        JsonNetResult.Create(_startupStatus.Status == InitializationStatus.Complete);

    [HttpGet]
    public JsonNetResult<InitialUpgradeProgressViewModel> ApplicationUpgradeStatus() => 
        JsonNetResult.Create(_upgradeViewModelFactory.CreateInitialProgress());

    /// <summary>
    /// The upgrade stylesheets are compiled to CSS only when no cached result exists.
    /// </summary>
    [HttpGet]
    [CacheForever("hash")]
    [PelvazoRoute(LowLogLevel = true)]
    public ActionResult Css() => 
        Css(_cachingStyleSheetCompiler.CachedOrCompileToCss(_upgradeStyleSheets));

    /// <summary>
    /// The CSS is sent as text/css and encoded as UTF-8.
    /// </summary>
    private ContentResult Css(string css) => Content(css, "text/css", System.Text.Encoding.UTF8);
}
