/*
 * Builds the authorization URL that starts an OAuth login for the data source resource bound to
 * this controller, and records a pending token entry for it. LoginUrl starts fetching the data
 * source's package metadata and generates a fresh token id and code verifier. It packs the view
 * state key, redirect URL, resource id and token id into a state string. The authenticator then
 * builds the provider URL from the resource, the metadata, the API redirect URL, that state and
 * the verifier. Because the token id travels in the state, the redirect back can hand it on
 * together with the code. The pending tokens are stored under that id, with the current instant,
 * the user id, the package id and the verifier, before the URL is returned.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using NodaTime;
using Polly;
using Pelvazo.Attributes;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Security;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.Read)]
    [TypeScriptService]
    public class DataSourceOAuthLoginController : Controller
    {
        private readonly DataSourceResource resource;
        private readonly IViewState viewState;
        private readonly IDataSourceOAuthAuthenticator dataSourceOAuthAuthenticator;
        private readonly IOAuthLoginStateProvider oAuthLoginStateProvider;
        private readonly ApiServiceEndPoints apiServiceEndPoints;
        private readonly ICachingOAuthTokensRepository cachingOAuthTokensRepository;
        private readonly ILatestDataSourceMetadataProvider metadataProvider;
        private readonly IClock clock;
        private readonly IUserProvider userProvider;
        private readonly CodeVerifierGenerator codeVerifierGenerator;
        private readonly IOAuthRedirectUrlResolver oAuthRedirectUrlResolver;
        
        public DataSourceOAuthLoginController(DataSourceResource resource, IViewState viewState, 
            IDataSourceOAuthAuthenticator dataSourceOAuthAuthenticator, IOAuthLoginStateProvider oAuthLoginStateProvider, 
            ApiServiceEndPoints apiServiceEndPoints, ICachingOAuthTokensRepository cachingOAuthTokensRepository,
            ILatestDataSourceMetadataProvider metadataProvider, IClock clock, IUserProvider userProvider,
            CodeVerifierGenerator codeVerifierGenerator, IOAuthRedirectUrlResolver oAuthRedirectUrlResolver)
        {
            this.resource = resource;
            this.viewState = viewState;
            this.dataSourceOAuthAuthenticator = dataSourceOAuthAuthenticator;
            this.oAuthLoginStateProvider = oAuthLoginStateProvider;
            this.apiServiceEndPoints = apiServiceEndPoints;
            this.cachingOAuthTokensRepository = cachingOAuthTokensRepository;
            this.metadataProvider = metadataProvider;
            this.clock = clock;
            this.userProvider = userProvider;
            this.codeVerifierGenerator = codeVerifierGenerator;
            this.oAuthRedirectUrlResolver = oAuthRedirectUrlResolver;
        }
        
        public async Task<string> LoginUrl(CancellationToken cancellationToken)
        {
            // The metadata request is started first and only awaited when the token context is
            // built, so it can run while the state is prepared.
            var getDataSourceMetadataTask = metadataProvider
                .GetMetadataAsync(resource.Data.PackageId, cancellationToken);
             
            // A new id on every call gives each login attempt its own pending token entry.
            var oAuthTokenId = new OAuthTokenId(System.Guid.NewGuid());
            var codeVerifier = codeVerifierGenerator.GenerateCodeVerifier();
            var state = oAuthLoginStateProvider.BuildState(new OAuthRedirectState
            {
                ViewStateKey = viewState.ViewStateKey,
                RedirectUrl = oAuthRedirectUrlResolver.DataSourceRedirectUrl,
                ResourceId = resource.Id,
                OAuthTokenId = oAuthTokenId
            });
            var apiRedirectUrl = apiServiceEndPoints.OAuthLoginRedirectUrl();
            var authorizationUrl = await dataSourceOAuthAuthenticator.GetAuthorizationUrl(
                new OAuthTokenContext(resource, await getDataSourceMetadataTask.ConfigureAwait(false)), 
                apiRedirectUrl, state, codeVerifier, cancellationToken);
            
            // This runs only after the authorization URL is obtained, so if that call throws, no
            // pending entry is stored. The ! relies on the resource's extended properties holding
            // DataSourceResourceProperties.
            cachingOAuthTokensRepository.CreatePendingTokens(clock.GetCurrentInstant(), userProvider.User.UserId, 
                resource.Properties.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>()!.PackageId, 
                oAuthTokenId, codeVerifier);
            
            return authorizationUrl;
        }
    }
}
