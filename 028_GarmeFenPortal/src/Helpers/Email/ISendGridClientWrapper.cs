/*
 * Wraps SendGridClient with a raw request (method plus optional body, query and URL path) and a
 * message send. Both return a Response and can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using SendGrid;
using SendGrid.Helpers.Mail;

namespace GarmeFen.Portal.Helpers.Email;

public interface ISendGridClientWrapper
{
    Task<Response> RequestAsync(SendGridClient.Method method, string? requestBody = null, string? queryParams = null,
        string? urlPath = null, CancellationToken cancellationToken = default);

    Task<Response> SendEmailAsync(SendGridMessage msg, CancellationToken cancellationToken = default);
}
