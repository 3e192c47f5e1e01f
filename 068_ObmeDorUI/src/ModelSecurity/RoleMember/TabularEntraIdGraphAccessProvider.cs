/*
 * Decides whether Microsoft Graph directory access can be used for the current cube server, and
 * builds that access on first use. Each check reads cubeServerProvider.Cube and matches its four
 * cases, and only the third (azure) case can give a positive answer. A
 * ModelServerNotFoundException from that read counts as a negative answer. GraphAccess creates the
 * Graph client from the server's OAuth token once and caches the outcome, while the two Is… flags
 * are recomputed on every read.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.ModelSecurity.RoleMember;

[InstancePerDependency(As = new[] { typeof(ITabularEntraIdGraphAccessProvider) })]
internal class TabularEntraIdGraphAccessProvider : ITabularEntraIdGraphAccessProvider
{
    private readonly ICubeServerProvider cubeServerProvider;
    private readonly IMicrosoftGraphApiDirectoryAccessFactory graphApiDirectoryAccessFactory;
    private readonly IGraphApiOAuthTokenProvider graphApiOAuthTokenProvider;
    // Null means not yet computed. After the first read of GraphAccess it holds the result,
    // including None, so a failed setup is not retried for the life of this instance.
    private Maybe<IMicrosoftGraphApiDirectoryAccess>? _graphAccess;

    public TabularEntraIdGraphAccessProvider(
        ICubeServerProvider cubeServerProvider,
        IMicrosoftGraphApiDirectoryAccessFactory graphApiDirectoryAccessFactory,
        IGraphApiOAuthTokenProvider graphApiOAuthTokenProvider)
    {
        this.cubeServerProvider = cubeServerProvider;
        this.graphApiDirectoryAccessFactory = graphApiDirectoryAccessFactory;
        this.graphApiOAuthTokenProvider = graphApiOAuthTokenProvider;
    }

    // The cache is per instance, and with InstancePerDependency each consumer gets its own
    // instance and therefore its own cache.
    public Maybe<IMicrosoftGraphApiDirectoryAccess> GraphAccess => _graphAccess ??= CreateGraphAccess();

    public bool IsAvailable => GraphAccess
        .Select(graph => true)
        .Or(false);

    public bool IsAzureAnalysisServices => CheckIsAzureAnalysisServices();

    public bool IsEntraIdDirectoryAccessEnabled => CheckIsEntraIdDirectoryAccessEnabled();

    private bool CheckIsAzureAnalysisServices()
    {
        try
        {
            return cubeServerProvider.Cube.Match(
                aas => false,
                provisioned => false,
                azure => true,
                _ => false);
        }
        catch (ModelServerNotFoundException)
        {
            return false;
        }
    }

    private bool CheckIsEntraIdDirectoryAccessEnabled()
    {
        try
        {
            return cubeServerProvider.Cube.Match(
                aas => false,
                provisioned => false,
                azure => azure.ConnectionInfo.EnableEntraIdDirectoryAccess,
                _ => false);
        }
        catch (ModelServerNotFoundException)
        {
            return false;
        }
    }

    private Maybe<IMicrosoftGraphApiDirectoryAccess> CreateGraphAccess()
    {
        try
        {
            // Access is built only when the server is the azure case and
            // EnableEntraIdDirectoryAccess is set; every other case gives None.
            return cubeServerProvider.Cube.Match<Maybe<IMicrosoftGraphApiDirectoryAccess>>(
                aas => Maybe.None<IMicrosoftGraphApiDirectoryAccess>(),
                provisioned => Maybe.None<IMicrosoftGraphApiDirectoryAccess>(),
                azure => azure.ConnectionInfo.EnableEntraIdDirectoryAccess
                    ? CreateFromOAuthToken(azure.GetOAuthTokenId())
                    : Maybe.None<IMicrosoftGraphApiDirectoryAccess>(),
                _ => Maybe.None<IMicrosoftGraphApiDirectoryAccess>());
        }
        catch (ModelServerNotFoundException)
        {
            return Maybe.None<IMicrosoftGraphApiDirectoryAccess>();
        }
    }

    private Maybe<IMicrosoftGraphApiDirectoryAccess> CreateFromOAuthToken(OAuthTokenId tokenId)
    {
        if (tokenId == null)
        {
            return Maybe.None<IMicrosoftGraphApiDirectoryAccess>();
        }

        // The tenant id is read once here, while the access-token delegate is handed to the
        // factory, which calls it with its own cancellation token when it needs a token.
        var tenantId = graphApiOAuthTokenProvider.GetTenantId(tokenId);
        return graphApiDirectoryAccessFactory
            .Create(tenantId, ct => graphApiOAuthTokenProvider.GetAccessToken(tokenId, ct))
            .Maybe();
    }
}
