/*
 * Sends the owner invitation email through IUserInvitationEmailService, either with default
 * content or with a chosen template. Both actions only await the service and return no content,
 * and session state is disabled for them.
 */
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Admin.Email;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Model;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(AllowAnonymous = true)]
    [SystemAdministratorsOnly]
    [SessionState(System.Web.SessionState.SessionStateBehavior.Disabled)]
    public class OwnerEmailController : Controller
    {
        private readonly IUserInvitationEmailService _userInvitationEmailService;

        public OwnerEmailController(IUserInvitationEmailService userInvitationEmailService)
        {
            _userInvitationEmailService = userInvitationEmailService;
        }

        public async Task Send(string emailAddress, [CanBeNull] string redirectPath = null, [CanBeNull] string ccAddress = null)
        {
            await _userInvitationEmailService.InviteOwner(emailAddress, redirectPath, ccAddress).ConfigureAwait(false);
        }

        public async Task SendWithTemplate(string emailAddress, string redirectPath, [CanBeNull][FromUri] string ccAddress = null,
            [FromJsonNetBody] BrandedEmailRequest brandedEmailRequest = null)
        {
            // The template code falls back to OwnerEmail when no body is sent or the body has no
            // TemplateCode, and the template data is null when the body is absent. The cc address
            // is read from the query string and the template request from the JSON body.
            await _userInvitationEmailService.InviteOwnerWithTemplate(
                emailAddress,
                redirectPath,
                ccAddress,
                brandedEmailRequest?.TemplateCode ?? "OwnerEmail",
                brandedEmailRequest?.TemplateData).ConfigureAwait(false);
        }
    }
}
