/*
 * Gates the administration area behind a token. Index asks the token service to issue a new token
 * and renders the entry page, and Validate checks the value the user posts back. On success the
 * token is put in the token store and the user is redirected; on failure the Index view is shown
 * again with the entered values. The route attributes let it run before startup and without
 * sign-in, and it is limited to local access.
 */
using System.Web.Mvc;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Admin;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Portal.Models.Admin;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(AllowPreStartup = true, AllowAnonymous = true)]
    [LocalAccessOnly]
    public class AdministrationTokenController : Controller
    {
        private readonly IAdministrationTokenService _tokenService;
        private readonly IAdministrationTokenStore _tokenStore;
        private readonly AdminStyleSheets _adminStyleSheets;
        private readonly IFormattedApplicationInformation _applicationInformation;
        private readonly AdminPageTitle _adminPageTitle;
        private readonly ILogger _logger;

        public AdministrationTokenController(IAdministrationTokenService tokenService, 
            IAdministrationTokenStore tokenStore, 
            AdminStyleSheets adminStyleSheets, 
            IFormattedApplicationInformation applicationInformation,
            AdminPageTitle adminPageTitle,
            ILogger logger)
        {
            _tokenService = tokenService;
            _tokenStore = tokenStore;
            _adminStyleSheets = adminStyleSheets;
            _applicationInformation = applicationInformation;
            _adminPageTitle = adminPageTitle;
            _logger = logger;
        }

        /// <summary>
        /// Each GET calls IssueNewToken before rendering; the issued value itself is not placed in
        /// the model.
        /// </summary>
        [PelvazoRoute("/")]
        public ViewResult Index(string returnUrl)
        {
            _tokenService.IssueNewToken();
            return View(Model(returnUrl));
        }

        [HttpPost]
        public ActionResult Validate(string returnUrl, string token)
        {
            var valid = _tokenService.IsValid(token);
            if (!valid)
            {
                _logger.Information("Administration token validation failed");
                // Renders the Index view again rather than redirecting, so the posted token and
                // returnUrl stay in the form; no new token is issued on this path.
                return View("Index", Model(returnUrl, token));
            }

            _logger.Information("Administration token validation succeeded");
            _tokenStore.Set(token);
            
            return returnUrl.IsNotEmpty() && Url.IsLocalUrl(returnUrl) ? (ActionResult) Redirect(returnUrl) : RedirectToAction("Index", "Admin");
        }

        /// <summary>
        /// Used by both actions; it also sets ViewBag.PageTitle, so it must run before the view
        /// renders.
        /// </summary>
        private AdministrationTokenModel Model(string returnUrl, string token = null)
        {
            ViewBag.PageTitle = _adminPageTitle.Title;
            
            return new AdministrationTokenModel
                   {
                       ReturnUrl = returnUrl,
                       Token = token,
                       AllCssHash = _adminStyleSheets.Hash(),
                       HeaderModel = new AdminHeaderModel
                       {
                           ApplicationName = _applicationInformation.ApplicationName,
                           ApplicationInfo = _applicationInformation.ToString(),
                           PageName = InitializationText.Title_AdministrationToken
                       }  
                   };
        }
    }
}
