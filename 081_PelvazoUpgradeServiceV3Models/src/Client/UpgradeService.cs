/*
 * Implements the REST client for the upgrade service. The constructor checks the credentials and
 * wires them in, then creates one operations object per group. Each operations object holds the
 * client and routes every call through SendAsync. SendAsync builds the absolute URL from BaseUri,
 * serializes any body as JSON, lets the credentials sign the request, sends it on the given
 * HttpClient, and returns the raw response text or throws on a failure status. The operation
 * classes escape every path and query value, and BaseUri must be set before the first call.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Rest;
using Newtonsoft.Json;
using Pelvazo.UpgradeService.V3.Models;

namespace Pelvazo.UpgradeService.V3
{
    /// <summary>
    /// The upgrade service's REST client (version 3), written from the portal's callers: the client is made by
    /// Pelvazo.ApiUtils' ServiceClientFactory (credentials, a shared HttpClient, whether to dispose it; BaseUri set
    /// after), and its Tenants, ReleaseChannels and Schedule operations are registered on their own.
    /// Every call sends JSON to <see cref="BaseUri"/> with the credentials' token; a status other than success
    /// throws <see cref="HttpOperationException"/>.
    /// </summary>
    public interface IUpgradeService
    {
        Uri BaseUri { get; set; }
        ITenants Tenants { get; }
        IReleaseChannels ReleaseChannels { get; }
        ISchedule Schedule { get; }
    }

    public interface ITenants
    {
        Task<TenantInfo> GetAsync(string tenantId, CancellationToken cancellationToken = default);
        Task SaveAsync(TenantInfo tenant, CancellationToken cancellationToken = default);
    }

    public interface IReleaseChannels
    {
        Task<IList<ReleaseChannel>> GetAsync(CancellationToken cancellationToken = default);
    }

    public interface ISchedule
    {
        Task ScheduleReleaseForSingleTenantAsync(string releaseChannel, string tenantId, DateTime scheduled,
                                                 string triggeredBy = null, CancellationToken cancellationToken = default);
    }

    public class UpgradeService : ServiceClient<UpgradeService>, IUpgradeService
    {
        /// <summary>
        /// Null credentials throw here at once rather than at the first request, and
        /// InitializeServiceClient runs before the operation groups are created.
        /// </summary>
        public UpgradeService(ServiceClientCredentials credentials, HttpClient httpClient, bool disposeHttpClient)
            : base(httpClient, disposeHttpClient)
        {
            Credentials = credentials ?? throw new ArgumentNullException(nameof(credentials));
            Credentials.InitializeServiceClient(this);
            Tenants = new TenantsOperations(this);
            ReleaseChannels = new ReleaseChannelsOperations(this);
            Schedule = new ScheduleOperations(this);
        }

        /// <summary>
        /// The constructor leaves this unset, and SendAsync reads its AbsoluteUri, so it must be
        /// assigned before any operation is called.
        /// </summary>
        public Uri BaseUri { get; set; }
        public ServiceClientCredentials Credentials { get; }
        public ITenants Tenants { get; }
        public IReleaseChannels ReleaseChannels { get; }
        public ISchedule Schedule { get; }

        internal async Task<string> SendAsync(HttpMethod method, string relativePath, object body, CancellationToken cancellationToken)
        {
            var baseUrl = BaseUri.AbsoluteUri;
            // A slash is added only when the base lacks one, and the relative path is then
            // appended as plain text. With a base ending in /api and the path tenants/x, the
            // result keeps /api/tenants/x, whereas resolving the path against the base as a
            // relative Uri would drop the api segment.
            using var request = new HttpRequestMessage(method, new Uri(baseUrl + (baseUrl.EndsWith("/") ? "" : "/") + relativePath));
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            // The credentials add their authorization here, after the body is attached and before
            // the request is sent.
            await Credentials.ProcessHttpRequestAsync(request, cancellationToken).ConfigureAwait(false);
            using var response = await HttpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            // The body is read before the status check so that a failure can carry it; a response
            // with no Content gives null.
            var content = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                // The exception carries the request and the response, together with its text, for
                // the caller to inspect.
                throw new HttpOperationException($"Operation returned an invalid status code '{response.StatusCode}'")
                {
                    Request = new HttpRequestMessageWrapper(request, null),
                    Response = new HttpResponseMessageWrapper(response, content),
                };
            }
            return content;
        }

        /// <summary>
        /// A null value becomes the empty string, so a null id leaves an empty segment, as in
        /// tenants/ with nothing after it.
        /// </summary>
        internal static string Escape(string value) => Uri.EscapeDataString(value ?? string.Empty);

        private sealed class TenantsOperations : ITenants
        {
            private readonly UpgradeService _client;
            public TenantsOperations(UpgradeService client) => _client = client;

            public async Task<TenantInfo> GetAsync(string tenantId, CancellationToken cancellationToken = default)
                => JsonConvert.DeserializeObject<TenantInfo>(await _client.SendAsync(HttpMethod.Get, "tenants/" + Escape(tenantId), null, cancellationToken).ConfigureAwait(false));

            /// <summary>
            /// The tenant's own Id selects the URL while the whole tenant goes in the body as JSON;
            /// the response text is discarded.
            /// </summary>
            public Task SaveAsync(TenantInfo tenant, CancellationToken cancellationToken = default)
                => _client.SendAsync(HttpMethod.Put, "tenants/" + Escape(tenant.Id), tenant, cancellationToken);
        }

        private sealed class ReleaseChannelsOperations : IReleaseChannels
        {
            private readonly UpgradeService _client;
            public ReleaseChannelsOperations(UpgradeService client) => _client = client;

            public async Task<IList<ReleaseChannel>> GetAsync(CancellationToken cancellationToken = default)
                => JsonConvert.DeserializeObject<List<ReleaseChannel>>(await _client.SendAsync(HttpMethod.Get, "releasechannels", null, cancellationToken).ConfigureAwait(false));
        }

        private sealed class ScheduleOperations : ISchedule
        {
            private readonly UpgradeService _client;
            public ScheduleOperations(UpgradeService client) => _client = client;

            /// <summary>
            /// The time is converted to UTC and formatted round-trip, so 10:00 local at UTC+2 is
            /// sent as 08:00:00.0000000Z after escaping; an Unspecified kind is treated as local by
            /// ToUniversalTime. triggeredBy is appended only when it is given.
            /// </summary>
            public Task ScheduleReleaseForSingleTenantAsync(string releaseChannel, string tenantId, DateTime scheduled,
                                                            string triggeredBy = null, CancellationToken cancellationToken = default)
                => _client.SendAsync(HttpMethod.Post,
                                     "schedule/releasechannels/" + Escape(releaseChannel) + "/tenants/" + Escape(tenantId)
                                     + "?scheduled=" + Escape(scheduled.ToUniversalTime().ToString("o"))
                                     + (triggeredBy == null ? "" : "&triggeredBy=" + Escape(triggeredBy)),
                                     null, cancellationToken);
        }
    }
}
