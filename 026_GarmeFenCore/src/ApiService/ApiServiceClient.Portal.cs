/*
 * Each portal endpoint is one expression-bodied call to Send with an HTTP method, a relative path
 * and either a body object or null. GET endpoints carry their argument in the path through Query
 * instead of a body. Endpoints returning a plain Task still go through Send<object>, and its
 * result is dropped.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalveDor.Core;
using GarmeFen.Core.ApiService.Models;

namespace GarmeFen.Core.ApiService
{
    /// <summary>
    /// The rest of IApiServiceClient (written from its callers), over the same HTTP calls as the documentation
    /// endpoints: with no base URL configured nothing is sent and every answer is null.
    /// </summary>
    public partial class ApiServiceClient
    {
        /// <summary>
        /// The anonymous object takes its property names from the parameters, so renaming a
        /// parameter renames that body property.
        /// </summary>
        public Task<WelcomeServiceResponse> WelcomeContent(string package, string userType, string language, string version, bool isInCloud, string features, CancellationToken cancellationToken) =>
            Send<WelcomeServiceResponse>(HttpMethod.Post, "welcome/content", new { package, userType, language, version, isInCloud, features }, cancellationToken);

        /// <summary>
        /// The returned Task gives no answer to the caller, only completion or failure.
        /// </summary>
        public Task CreateTicket(string subject, string content, string email, string name, CancellationToken cancellationToken) =>
            Send<object>(HttpMethod.Post, "support/tickets", new { subject, content, email, name }, cancellationToken);

        /// <summary>
        /// The diagnostics object itself is the body, not wrapped in an anonymous object.
        /// </summary>
        public Task SendCopilotTurnDiagnostics(CopilotTurnDiagnostics diagnostics, CancellationToken cancellationToken) =>
            Send<object>(HttpMethod.Post, "copilot/turns", diagnostics, cancellationToken);

        /// <summary>
        /// The Guid is written in its default hyphenated form, without braces, as the clientGuid
        /// value.
        /// </summary>
        public Task<RemoteConfig> RemoteConfig(Guid clientGuid, CancellationToken cancellationToken) =>
            Send<RemoteConfig>(HttpMethod.Get, "config" + Query("clientGuid", clientGuid.ToString()), null, cancellationToken);

        /// <summary>
        /// Uses the same clientGuid query as RemoteConfig, but the answer is asked for as byte[].
        /// </summary>
        public Task<byte[]> LicenseFile(Guid clientGuid, CancellationToken cancellationToken) =>
            Send<byte[]>(HttpMethod.Get, "license" + Query("clientGuid", clientGuid.ToString()), null, cancellationToken);

        /// <summary>
        /// The collection is sent under the name users, beside alias, not under its parameter name.
        /// </summary>
        public Task SaveUserDetails(string alias, ReadOnlyCollection<UserDetail> userDetails, CancellationToken cancellationToken) =>
            Send<object>(HttpMethod.Post, "users", new { alias, users = userDetails }, cancellationToken);

        /// <summary>
        /// Same body shape as ReportAllRunInfos; only the path tells the two apart.
        /// </summary>
        public Task ReportSingleRunInfo(string tenantAlias, string reportContent, CancellationToken cancellationToken) =>
            Send<object>(HttpMethod.Post, "processruns/single", new { tenantAlias, reportContent }, cancellationToken);

        public Task ReportAllRunInfos(string tenantAlias, string reportContent, CancellationToken cancellationToken) =>
            Send<object>(HttpMethod.Post, "processruns/all", new { tenantAlias, reportContent }, cancellationToken);

        /// <summary>
        /// The tenantName parameter goes into the query under the name tenant.
        /// </summary>
        public Task<MyobApp> AllocatedMyobApp(string tenantName, CancellationToken cancellationToken) =>
            Send<MyobApp>(HttpMethod.Get, "myob/app" + Query("tenant", tenantName), null, cancellationToken);

        /// <summary>
        /// Takes no argument, so it is a GET with neither query nor body, like GetQAndASessions.
        /// </summary>
        public Task<HelpItemsResponse> HelpItems(CancellationToken cancellationToken) =>
            Send<HelpItemsResponse>(HttpMethod.Get, "help/items", null, cancellationToken);

        public Task<QAndASessionsResponse> GetQAndASessions(CancellationToken cancellationToken) =>
            Send<QAndASessionsResponse>(HttpMethod.Get, "help/qanda", null, cancellationToken);
    }
}
