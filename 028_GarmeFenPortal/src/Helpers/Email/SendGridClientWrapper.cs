/*
 * Gives the rest of the portal a SendGrid client behind an interface, built from the injected API
 * key. Each call to RequestAsync or SendEmailAsync builds a fresh SendGridClient and forwards its
 * arguments unchanged, so no client instance is held between calls.
 */
namespace GarmeFen.Portal.Helpers.Email
{
    using System.Threading;
    using System.Threading.Tasks;
    using global::Autofac.AttributeExtensions;
    using SendGrid;
    using SendGrid.Helpers.Mail;
    using GarmeFen.Core.Settings.New;

    [SingleInstance(As = new[] { typeof(ISendGridClientWrapper) })]
    public class SendGridClientWrapper : ISendGridClientWrapper
    {
        private readonly SendGridApiKey sendGridApiKey;

        public SendGridClientWrapper(SendGridApiKey sendGridApiKey)
        {
            this.sendGridApiKey = sendGridApiKey;
        }

        // Optional arguments left null are passed on as null; the template lookup, for instance,
        // supplies only urlPath and the cancellation token.
        public Task<Response> RequestAsync(SendGridClient.Method method, string requestBody = null, string queryParams = null, string urlPath = null, CancellationToken cancellationToken = default)
        {
            return CreateSendGridClient().RequestAsync(method, requestBody, queryParams, urlPath, cancellationToken);
        }

        public Task<Response> SendEmailAsync(SendGridMessage msg, CancellationToken cancellationToken = default)
        {
            return CreateSendGridClient().SendEmailAsync(msg, cancellationToken);
        }

        private SendGridClient CreateSendGridClient()
        {
            return new SendGridClient(this.sendGridApiKey);
        }
    }
}
