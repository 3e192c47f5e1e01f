/*
 * Attaches OAuth access tokens to Analysis Services connections, either an AMO Server or an
 * ADOMD.NET AdomdConnection. Each overload does nothing when the connection info carries no token
 * reference. Otherwise it fetches tokens from the injected provider and sets the initial token. It
 * also sets an expiry callback that fetches fresh tokens again whenever the client library asks. A
 * static Instance holds a fallback implementation that refuses token-based connections.
 */
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices.AdomdClient;
using Microsoft.AnalysisServices.Core;
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Resources.DataSources;
using AccessToken = Microsoft.AnalysisServices.AdomdClient.AccessToken;

namespace GarmeFen.Resources.DataSources;

[SingleInstance(As = new [] { typeof(IAnalysisServicesAccessTokenPopulator) })]
public class AnalysisServicesAccessTokenPopulator : IAnalysisServicesAccessTokenPopulator
{
    private readonly IAnalysisServicesOAuthTokenProvider _analysisServicesOAuthTokenProvider;

    public AnalysisServicesAccessTokenPopulator(IAnalysisServicesOAuthTokenProvider analysisServicesOAuthTokenProvider)
    {
        _analysisServicesOAuthTokenProvider = analysisServicesOAuthTokenProvider;
    }

    // Defaults to the nested null populator, so token-authenticated connections throw until
    // another instance is assigned here.
    public static IAnalysisServicesAccessTokenPopulator Instance { get; set; } = new NullAnalysisServicesAccessTokenPopulator();
    
    public void WithAccessTokenAuth(Server server, ISimpleServerConnectionInfo connectionInfo)
    {
        // No token reference means ordinary authentication, and the server is left untouched.
        if (connectionInfo.AccessTokenReference == null) return;
        
        // Blocks on the async provider through .Result, and CancellationToken.None means the wait
        // cannot be cancelled from here.
        var tokens = _analysisServicesOAuthTokenProvider
            .FreshTokens(connectionInfo.AccessTokenReference, CancellationToken.None)
            .Result;
        server.AccessToken = CreateServerToken(tokens);
        
        // Captures connectionInfo, so each expiry callback fetches fresh tokens for the same
        // reference rather than reusing the first ones.
        server.OnAccessTokenExpired = _ => CreateServerToken(_analysisServicesOAuthTokenProvider
            .FreshTokens(connectionInfo.AccessTokenReference, CancellationToken.None)
            .Result);
    }
    
    private static Microsoft.AnalysisServices.AccessToken CreateServerToken(OAuthTokens tokens)
    {
        // Expiry is ReceivedTime plus the lifetime in seconds at offset zero, for example received
        // 10:00 with 3600 seconds gives 11:00 UTC; a null lifetime makes .Value throw.
        return new Microsoft.AnalysisServices.AccessToken(
            (string)tokens.AccessToken, 
            new DateTimeOffset(tokens.ReceivedTime.AddSeconds(tokens.AccessTokenExpiresInSeconds!.Value), TimeSpan.Zero), 
            null);
    }

    // Same flow as the Server overload, but it builds the ADOMD.NET token type.
    public void WithAccessTokenAuth(AdomdConnection server, ISimpleServerConnectionInfo connectionInfo)
    {
        if (connectionInfo.AccessTokenReference == null) return;
        
        var tokens = _analysisServicesOAuthTokenProvider
            .FreshTokens(connectionInfo.AccessTokenReference, CancellationToken.None)
            .Result;
        server.AccessToken = CreateAdomdToken(tokens);
        
        server.OnAccessTokenExpired = _ => CreateAdomdToken(_analysisServicesOAuthTokenProvider
            .FreshTokens(connectionInfo.AccessTokenReference, CancellationToken.None)
            .Result);
    }
    
    // Uses the ADOMD.NET AccessToken through the alias; the expiry arithmetic matches
    // CreateServerToken.
    private static AccessToken CreateAdomdToken(OAuthTokens tokens)
    {
        return new AccessToken(
            (string)tokens.AccessToken, 
            new DateTimeOffset(tokens.ReceivedTime.AddSeconds(tokens.AccessTokenExpiresInSeconds!.Value), TimeSpan.Zero), 
            null);
    }
    
    // Fallback that accepts only connections without a token reference and throws for any that
    // need one.
    private class NullAnalysisServicesAccessTokenPopulator : IAnalysisServicesAccessTokenPopulator
    {
        public void WithAccessTokenAuth(Server server, ISimpleServerConnectionInfo connectionInfo)
        {
            if (connectionInfo.AccessTokenReference != null)
                throw new Exception("Access token populator not registered");
        }

        public void WithAccessTokenAuth(AdomdConnection server, ISimpleServerConnectionInfo connectionInfo)
        {
            if (connectionInfo.AccessTokenReference != null)
                throw new Exception("Access token populator not registered");
        }
    }
}
