/*
 * Reads an Azure AD tenant through the Graph API, signing in as the application with client
 * credentials taken from ISecurityConfiguration. Most lookups go through QueryAsync or
 * ExecuteAsync. These build a new ActiveDirectoryClient, collect every page of the result into one
 * list, and turn a not-found error into an empty sequence. IsInGroup instead sends a raw
 * checkMemberGroups POST with its own authorization header. Every client and every raw request
 * gets its token from AcquireAuthenticationResult, which logs failures and then rethrows them. The
 * class keeps no results or tokens itself; it stores only its collaborators and the Graph base
 * URI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Azure.ActiveDirectory.GraphClient;
using Microsoft.Azure.ActiveDirectory.GraphClient.Extensions;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Newtonsoft.Json;
using Serilog;

namespace GarmeFen.Core.Security
{
    public class AzureGraphApiDirectoryAccess : IUncachedAzureGraphApiDirectoryAccess
    {
        private ILogger log;
        private IAzureGraphApiErrorChecker apiErrorChecker;
        private ISecurityConfiguration config;


        /// <summary>
        /// This same value serves as the base of request URLs and as the resource the token is
        /// requested for.
        /// </summary>
        private const string GraphApiResource = "https://graph.windows.net";
        private readonly Uri _graphUri;

        public AzureGraphApiDirectoryAccess(ILogger log, IAzureGraphApiErrorChecker apiErrorChecker, ISecurityConfiguration config)
        {
            this.log = log;
            this.apiErrorChecker = apiErrorChecker;
            this.config = config;
            _graphUri = new Uri(GraphApiResource);
        }

        /// <summary>
        /// Returns null when no object matches; SingleOrDefault throws if more than one does.
        /// </summary>
        public async Task<IDirectoryObject> FindDirectoryObject(string objectId)
        {
            return (await QueryAsync<IDirectoryObject>(c => c.DirectoryObjects
                .Where(u => u.ObjectId == objectId)).ConfigureAwait(false)).SingleOrDefault();
        }

        public Task<IEnumerable<IDirectoryObject>> GroupMembers(IGroup group)
        {
            return ExecuteAsync<IDirectoryObject>(
                async c =>
                {
                    // GetByObjectId gives a fetcher proxy, and the cast exposes Members so the
                    // group's members can be paged through ExecuteAsync.
                    IGroup queryableGroup = c.Groups.GetByObjectId(@group.ObjectId);
                    return await ((IGroupFetcher) queryableGroup).Members.ExecuteAsync().ConfigureAwait(false);
                });
        }

        public async Task<bool> IsInGroup(IDirectoryObject principalObject, ClaimsId groupId)
        {
            // Using Azure Graph API Version 1.6. The request is based on the OData protocol 
            // and so requires the use of an HttpWebRequest object. 
            // For details see - 
            // https://msdn.microsoft.com/en-us/library/azure/ad/graph/api/functions-and-actions#CheckMemberGroups

            HttpWebRequest webRequest =
                WebRequest.Create($"{GraphApiResource}/{TenantId}/directoryObjects/{principalObject.ObjectId}/checkMemberGroups?api-version=1.6")
                as HttpWebRequest;


            webRequest.Method = "POST";

            // A new token is fetched for each call, so every request signs in afresh.
            webRequest.Headers["Authorization"] = await GetAuthorizationHeader().ConfigureAwait(false);

            byte[] byteArray = Encoding.Default.GetBytes("{\"groupIds\":[\"" + groupId.ObjectId + "\"]}");

            webRequest.ContentType = "application/json;odata=minimalmetadata";
            // ContentLength must be set before GetRequestStream is called, or HttpWebRequest
            // rejects the later change.
            webRequest.ContentLength = byteArray.Length;

            using (Stream dataStream = webRequest.GetRequestStream())
            {
                await dataStream.WriteAsync(byteArray, 0, byteArray.Length).ConfigureAwait(false);
            }

            // The response is read synchronously, and this method has no not-found handling, so an
            // HTTP error status surfaces as a WebException to the caller.
            HttpWebResponse response = (HttpWebResponse) webRequest.GetResponse();

            string responseContent;
            using (StreamReader reader = new(response.GetResponseStream()))
            {
                responseContent = await reader.ReadToEndAsync().ConfigureAwait(false);
            }

            // Any returned ID counts as membership, since the request body lists only the one
            // group.
            return JsonConvert.DeserializeObject<CheckMemberGroupResponse>(responseContent).value.Any();
        }


        public async Task<IEnumerable<string>> Groups(IDirectoryObject principalObject)
        {
            return ((await principalObject.GetMemberGroupsAsync(false).ConfigureAwait(false))).ToList();
        }

        /// <summary>
        /// Produces the complete Authorization header value, scheme included, for the raw
        /// HttpWebRequest path.
        /// </summary>
        private async Task<string> GetAuthorizationHeader()
        {
            AuthenticationResult authResult = await AcquireAuthenticationResult().ConfigureAwait(false);
            return authResult.CreateAuthorizationHeader();
        }


        /// <summary>
        /// Turns a query built on the client into a paged execution, so callers receive one flat
        /// sequence.
        /// </summary>
        public Task<IEnumerable<T>> QueryAsync<T>(Func<IActiveDirectoryClient, IReadOnlyQueryableSet<T>> getQueryableSet)
        {
            return ExecuteAsync<T>(c => getQueryableSet(c).ExecuteAsync());
        }

        /// <summary>
        /// Example: with three pages, the loop adds pages one and two. The third page has
        /// MorePagesAvailable false, so it is added after the loop; without that last AddRange it
        /// would be lost. Errors that the checker does not treat as not-found propagate to the
        /// caller.
        /// </summary>
        private async Task<IEnumerable<T>> ExecuteAsync<T>(Func<IActiveDirectoryClient, Task<IPagedCollection<T>>> getPagedCollection)
        {
            try
            {
                IPagedCollection<T> pagedCollection = await getPagedCollection(ActiveDirectoryClient).ConfigureAwait(false);

                List<T> results = new List<T>();

                while (pagedCollection.MorePagesAvailable)
                {
                    results.AddRange(pagedCollection.CurrentPage);
                    pagedCollection = await pagedCollection.GetNextPageAsync().ConfigureAwait(false);
                }

                results.AddRange(pagedCollection.CurrentPage);

                return results;
            }
            catch (Exception e) when (apiErrorChecker.IsNotFoundError(e))
            {
                return Enumerable.Empty<T>();
            }
        }

        /// <summary>
        /// A new client is built on each access. new Uri(base, TenantId) puts the tenant as the
        /// first path segment under the Graph host. The client calls the token delegate whenever it
        /// needs a token.
        /// </summary>
        private ActiveDirectoryClient ActiveDirectoryClient => new (new Uri(_graphUri, TenantId), async () => await AcquireAzureToken().ConfigureAwait(false));

        private async Task<string> AcquireAzureToken()
        {
            AuthenticationResult authenticationResult = await AcquireAuthenticationResult().ConfigureAwait(false);
            return authenticationResult.AccessToken;
        }

        /// <summary>
        /// A new context and credential are created on each call. The catch adds ClientId and
        /// Authority to the log, and the bare throw keeps the original stack trace.
        /// </summary>
        private async Task<AuthenticationResult> AcquireAuthenticationResult()
        {
            try
            {
                AuthenticationContext authContext = new AuthenticationContext(Authority);
                ClientCredential clientCredential = new ClientCredential(ClientId, AppKey);
                return await authContext.AcquireTokenAsync(GraphApiResource, clientCredential).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                log.ForContext("ClientId", ClientId)
                    .ForContext("Authority", Authority)
                    .Error(e, "Failed to acquire Azure Token");
                throw;
            }
        }

        /// <summary>
        /// Gets app key for application configuration
        /// </summary>
        private string AppKey => config.OpenIdConnectAppKey;

        /// <summary>
        /// Gets Client ID for application configuration
        /// </summary>
        private string ClientId => config.OpenIdConnectClientId;

        /// <summary>
        /// Gets Authority which represents for application configuration
        /// </summary>
        private string Authority
        {
            get
            {
                // The tenant ID is placed into the {0} placeholder of the shared template, if the
                // template has one.
                return string.Format(LegacyAzureADDirectoryAccess.Authority, TenantId);
            }
        }
        /// <summary>
        /// Gets tenant ID of the current tenant from application configuration
        /// </summary>
        private string TenantId => config.OpenIdConnectTenant;

        /// <summary>
        /// Response object from the CheckMemberGroups API response.
        /// </summary>
        private class CheckMemberGroupResponse
        {
            /// <summary>
            /// IsInGroup reads this list from the checkMemberGroups response and treats any entry
            /// as membership.
            /// </summary>
            public List<string> value { get; set; }
        }
    }
}
