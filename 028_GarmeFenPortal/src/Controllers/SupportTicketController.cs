/*
 * Creates a support ticket through the API client, adding the current user's email and name to the
 * caller's subject and text.
 */
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.ApiService;
using GarmeFen.Core.Security;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controllers;

[TypeScriptService]
public class SupportTicketController : Controller
{
    public SupportTicketController(IUserProvider userProvider, IApiServiceClient apiService)
    { _userProvider = userProvider;
        _apiService = apiService;
    }

    public async Task CreateTicket(string subject, string content, CancellationToken cancellationToken)
    {
        // A null or empty subject or content gets a 400 before any remote call.
        if (subject.IsNullOrEmpty() || content.IsNullOrEmpty())
            throw new HttpResponseException(HttpStatusCode.BadRequest);

        // The cancellation token is forwarded, so an aborted request can stop the remote call.
        await _apiService.CreateTicket(subject, content, _userProvider.User.Email, _userProvider.User.Name, cancellationToken).ConfigureAwait(false);
    }   private readonly IUserProvider _userProvider;
    private readonly IApiServiceClient _apiService;
}
