/*
 * Lets support staff sign in to the portal as the built-in support identity, and runs
 * organization-wide maintenance tasks. There are two ways in: Index accepts a support token
 * checked by the token validator, and LocalSupport accepts a local request from a user with the
 * global ManageOrganizations permission when fake cloud mode is on. Both end in LogInAsSupport,
 * which replaces the application cookie session with fixed support claims and redirects to the
 * Design area. The B2C migration, B2C export and artifact-clearing actions each check
 * ManageOrganizations before doing any work.
 */
using System;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Microsoft.Owin.Security;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers.Authentication;
using Pelvazo.JsonSerialization;
using Pelvazo.Text;
using Pelvazo.Time;
using Serilog;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Routing;
using ExternalUrl = GarmeFen.Core.Settings.New.ExternalUrl;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class SupportController : Controller
    {
        public SupportController(ISupportTokenValidator tokenValidator, ILogger logger, IClock clock, IAuthenticationManager authenticationManager, IRequest request,
            ExternalUrl externalUrl, ISecurityService security, IUserProvider userProvider, IAzureB2CUserMigrator azureB2CUserMigrator, IB2CUserExporter b2CUserExporter,
            IOrganizations organizations, IModelProcessArtifactsCleaner modelProcessArtifactsCleaner, IDownloadNotifier downloadNotifier)
        {
            this.tokenValidator = tokenValidator;
            this.logger = logger;
            this.clock = clock;
            this.authenticationManager = authenticationManager;
            this.request = request;
            this.externalUrl = externalUrl;
            this.security = security;
            this.userProvider = userProvider;
            this.b2CUserExporter = b2CUserExporter;
            this.organizations = organizations;
            this.modelProcessArtifactsCleaner = modelProcessArtifactsCleaner;
            this.downloadNotifier = downloadNotifier;
            this.azureB2CUserMigrator = azureB2CUserMigrator;
        }

        [HttpGet]
        [PelvazoRoute("Support", AllowAnonymous = true)]
        public ActionResult Index(string token)
        {
            // The validator returns null for a token it rejects, and that case is handled next.
            ClaimsPrincipal principal = tokenValidator.ValidSupportPrincipal(token);

            if (principal == null)
            {
                // The log entry records the requested URL and the caller's address, and the
                // exception carries the localized validation-failure text.
                logger.ForContext("Request", request.Url.OriginalString).ForContext("Host", request.UserHostAddress).Error("Support request denied: Validation was false");
                throw new SupportTokenValidationException();
            }

            // Only a ClaimsIdentity goes on. Any other identity type is logged by its type name
            // and rejected with the same exception.
            if (!(principal.Identity is ClaimsIdentity))
            {
                logger.ForContext("Request", request.Url.OriginalString).ForContext("Host", request.UserHostAddress).ForContext("PrincipalIdentity", principal.Identity.GetType().Name)
                    .Error("Support request denied: Principal identity was not a claims identity");
                throw new SupportTokenValidationException();
            }

            // Granted requests are logged at Warning level with the token's claims, the caller's
            // address and the identity name.
            logger.ForContext("Claims", principal.Claims).ForContext("Host", request.UserHostAddress)
                .Warning("Support request granted for {User}",
                    principal.Identity.Name);

            // The token's principal is used only for logging. The session that gets created always
            // carries the fixed support claims.
            return LogInAsSupport();
        }

        [HttpGet]
        public ActionResult LocalSupport()
        {
            // There are three checks, done in order: permission, then the fake cloud mode switch,
            // then a local request. Any failure throws before the sign-in.
            security.EnsureCanPerform(GlobalPermissionAction.ManageOrganizations, userProvider.User);

            if (!CoreSwitch.FakeCloudMode.Enabled)
                throw new InvalidOperationException(CoreSwitch.FakeCloudMode.Key + " must be enabled");

            // This reads the MVC controller's own Request, not the injected request field used by
            // Index for logging.
            if (!Request.IsLocal)
                throw new InvalidOperationException("Must be a local request");

            return LogInAsSupport();
        }

        public Task MigrateB2CUsers()
        {
            security.EnsureCanPerform(GlobalPermissionAction.ManageOrganizations, userProvider.User);

            // The migrator's task is returned to the caller. It is passed CancellationToken.None,
            // so no cancellation signal is given to the migration.
            return azureB2CUserMigrator.MigrateAll(CancellationToken.None);
        }

        [HttpGet]
        public FileResult ExportB2CUsers()
        {
            // The permission check runs inside the callback given to NotifyAfter, so a failed
            // check happens as part of the notified download work.
            return downloadNotifier.NotifyAfter(() =>
            {
                security.EnsureCanPerform(GlobalPermissionAction.ManageOrganizations, userProvider.User);
                var baseAddress = new Uri(externalUrl);

                var result = b2CUserExporter.Export();

                // The export is serialized to ordered JSON and encoded as UTF-8. It is served as
                // text/plain under the name B2CUsers_ followed by the external URL's host.
                return File(
                    System.Text.Encoding.UTF8.GetBytes(result.PelvazoToOrderedCleanJson()),
                    "text/plain", 
                    $"B2CUsers_{baseAddress.Host}.json");
            });
        }

        public void ClearModelProcessArtifacts()
        {
            security.EnsureCanPerform(GlobalPermissionAction.ManageOrganizations, userProvider.User);

            // Organizations are cleared one after another, with the current user passed as the
            // actor. There is no try/catch, so an exception for one organization stops the loop
            // and the later organizations are not cleared.
            foreach (var organization in organizations.AllOrganizations)
                modelProcessArtifactsCleaner.ClearModelProcessArtifactsForOrg(organization, userProvider.User);
        }

        private ActionResult LogInAsSupport()
        {
            // The current application cookie session is signed out first, so the support identity
            // replaces any existing login instead of sitting beside it.
            authenticationManager.SignOut("ApplicationCookie");

            // Issue and expiry times both come from the injected clock. For example, issued at
            // 10:00 UTC means it expires at 16:00 UTC. IsPersistent keeps the cookie across
            // browser restarts.
            authenticationManager.SignIn(new AuthenticationProperties
                {
                    IsPersistent = true,
                    IssuedUtc = clock.UtcNow,
                    ExpiresUtc = clock.UtcNow.AddHours(6),
                },
                new ClaimsIdentity(InternalUsers.SupportUserIdentityClaims, "ApplicationCookie"));

            return Redirect("~/Design");
        }

        private readonly ISupportTokenValidator tokenValidator;
        private readonly ILogger logger;
        private readonly IClock clock;
        private readonly IAuthenticationManager authenticationManager;
        private readonly IRequest request;
        private readonly ExternalUrl externalUrl;
        private readonly ISecurityService security;
        private readonly IUserProvider userProvider;
        private readonly IB2CUserExporter b2CUserExporter;
        private readonly IOrganizations organizations;
        private readonly IModelProcessArtifactsCleaner modelProcessArtifactsCleaner;
        private readonly IDownloadNotifier downloadNotifier;
        private readonly IAzureB2CUserMigrator azureB2CUserMigrator;
    }

    internal class SupportTokenValidationException : Exception
    {
        public SupportTokenValidationException() : base(AuthenticationText.Error_SupportTokenValidationFailed)
        {
        }
    }
}
