using System;
using NodaTime;
using Pelvazo.Collections;

namespace GarmeFen.Core.OAuthTokens;

/// <summary>
/// Tokens as granted to a user, as the token repositories store and return them. Written from its callers
/// (068's grant controllers and token readers): User may be absent; AuthorizedSettings is the data source's
/// settings as persisted JSON at the time of the grant and Version the OAuth settings version they were granted
/// for; Revoked is set once the tokens are revoked (a new grant is not revoked).
/// </summary>
public record UserAuthorizedTokens(
    OAuthTokens Tokens,
    Maybe<OAuthUser> User,
    Instant AuthorizedTime,
    string AuthorizedSettings,
    Version Version,
    bool Revoked = false);
