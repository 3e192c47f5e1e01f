/*
 * Serves OAuth token refresh as one container-held IOAuthTokenRefresher. Each Refresh call takes a
 * new HttpClient from the factory, builds an OAuthTokenRefresher around it with a clock-based
 * response validator, the delayer and the logger, and passes on the request and cancellation
 * token.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.Common.OAuth;
using Pelvazo.Utilities;
using SingleInstance = Autofac.AttributeExtensions.SingleInstanceAttribute;

namespace ObmeDor.UI
{
    [SingleInstance(As = new[]{typeof(IOAuthTokenRefresher)})]
    public class OAuthTokenRefresherWrapper : IOAuthTokenRefresher
    {
        private readonly IHttpClientFactory httpClientFactory;
        private readonly IDelayer delayer;
        private readonly Serilog.ILogger logger;
        private readonly Pelvazo.Time.IClock clock;

        public OAuthTokenRefresherWrapper(IHttpClientFactory httpClientFactory, IDelayer delayer, Serilog.ILogger logger, Pelvazo.Time.IClock clock)
        {
            this.httpClientFactory = httpClientFactory;
            this.delayer = delayer;
            this.logger = logger;
            this.clock = clock;
        }

        public async Task<OAuthTokens> Refresh(RefreshRequest refreshRequest, CancellationToken cancellationToken)
        {
            // The client lives only for this call and is disposed after the awaited refresh
            // completes, so the single shared instance keeps no HTTP client between calls.
            using var client = httpClientFactory.CreateClient();
            return await new OAuthTokenRefresher(client, new OAuthResponsePartsValidator(clock), delayer, logger).Refresh(refreshRequest, cancellationToken).ConfigureAwait(false);
        }
    }
}
