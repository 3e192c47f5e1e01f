/*
 * Declares the OAuth steps for a data source, each driven by an OAuthTokenContext and a
 * CancellationToken. The steps are building the authorization URL, exchanging an authorization
 * code for tokens with or without a token name, and refreshing tokens. Code verifiers are nullable
 * strings, so callers may leave them out.
 */
using Pelvazo.DataSourceProcess.Api.Dto;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.OAuthTokens;
using OAuthUser = GarmeFen.Core.OAuthTokens.OAuthUser;
using Pelvazo.Collections;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceOAuthAuthenticator
{
    Task<OAuthAccessResponse> Authenticate(OAuthTokenContext context, string authorizationCode, string redirectUrl, string? codeVerifier, CancellationToken cancellationToken);
    /// <summary>
    /// Also returns the name the data source gave the token; an empty Maybe means no OAuth user was resolved.
    /// </summary>
    Task<(OAuthTokens Tokens, string TokenName, Maybe<OAuthUser> AuthorizingUser)> AuthenticateNamedToken(OAuthTokenContext context, string authorizationCode, string redirectUrl, IDictionary<string,string> extraParameters, string? codeVerifier, CancellationToken cancellationToken);
    Task<string> GetAuthorizationUrl(OAuthTokenContext context, string redirectUrl, string state, string? codeVerifier, CancellationToken cancellationToken);
    /// <summary>
    /// Unlike the other three members, Refresh takes no redirect URL or code verifier, only the
    /// context and a RefreshToken.
    /// </summary>
    Task<OAuthTokens> Refresh(OAuthTokenContext context, RefreshToken refreshToken, CancellationToken cancellationToken);
}
