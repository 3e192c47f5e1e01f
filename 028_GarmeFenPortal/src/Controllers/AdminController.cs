/*
 * Serves the local-only admin single-page entry point and the script bundle it loads. Index
 * answers every path under the admin route; because the controller allows anonymous access, Index
 * checks authorization itself and sends unauthorized callers to the administration-token page.
 * Once authorized, it builds the view model and page title. ClientObjects returns the admin client
 * scripts combined into one response.
 */
using System;
using System.Web.Mvc;
using System.Web.SessionState;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Admin;
using GarmeFen.Portal.Models.Admin;
using GarmeFen.Presentation;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// Anonymous and pre-startup access are allowed here, so the admin entry path has to run before
    /// normal sign-in exists; the check in Index stands in for route-level authorization.
    /// </summary>
    [PelvazoRoute(null, AllowPreStartup = true, AllowAnonymous = true)]
    [SessionState(SessionStateBehavior.Disabled)]
    [LocalAccessOnly]
    public class AdminController : Controller
    {
        private readonly ISystemAdministrationAuthorization administrationAuthorization;
        private readonly IAdminViewModelBuilder viewModelBuilder;
        private readonly AdminPageTitle adminPageTitle;
        private readonly IAdminClientObjectScripts adminClientObjectScripts;

        public AdminController(ISystemAdministrationAuthorization administrationAuthorization, IAdminViewModelBuilder viewModelBuilder,
            AdminPageTitle adminPageTitle, IAdminClientObjectScripts adminClientObjectScripts)
        {
            this.administrationAuthorization = administrationAuthorization;
            this.viewModelBuilder = viewModelBuilder;
            this.adminPageTitle = adminPageTitle;
            this.adminClientObjectScripts = adminClientObjectScripts;
        }

        [HttpGet, PelvazoRoute("AdminClientObjects", LowLogLevel = true), Minify,
         CacheForever("hash")]
        public ActionResult ClientObjects()
        {
            // The scripts are combined in the order OrderedScripts yields them, so any script that
            // depends on another must come after it in that sequence.
            return new Scripts.CombinedScriptResult(this.adminClientObjectScripts.OrderedScripts);
        }

        [PelvazoRoute("/{*path}", RouteName = "Admin", EntryPath = true)]
        public ActionResult Index()
        {
            if (!administrationAuthorization.IsAuthorized)
            {
                // The raw URL, including any deep path caught by the catch-all route, is passed
                // along so the token page can return the user to the same admin location.
                return RedirectToAction("Index", "AdministrationToken", new {returnUrl = Request.RawUrl});
            }

            AdminViewModel viewModel = viewModelBuilder.Build();
            ViewBag.PageTitle = this.adminPageTitle.Title;
            return View(viewModel);
        }
    }
}
