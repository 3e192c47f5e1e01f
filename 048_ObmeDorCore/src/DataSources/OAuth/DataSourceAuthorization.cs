/*
 * Immutable records holding an OAuth authorization result: the token pair with expiries, an
 * optional user, the authorization instant, and the settings with their version.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DataSources.OAuth;

public record DataSourceLastAuthorizedOAuthSettings(Version LastAuthorizedVersion, IDataSourceSettingCollection OAuthSettings);

public record OAuthUser(string DisplayName);

/// <summary>
/// Expiry counts are nullable, so an absent value stays distinct from zero; ReceivedTime is a
/// System.DateTime, unlike the NodaTime Instant used below.
/// </summary>
public record OAuthTokens(
    AccessToken AccessToken,
    uint? AccessTokenExpiresInSeconds,
    RefreshToken RefreshToken,
    uint? RefreshTokenExpiresInSeconds,
    DateTime ReceivedTime) {}

/// <summary>
/// User is a Maybe, so a set of tokens can be stored without a known user.
/// </summary>
public record UserAuthorizedTokens(
    OAuthTokens Tokens,
    Maybe<OAuthUser> User,
    NodaTime.Instant AuthorizedTime,
    DataSourceLastAuthorizedOAuthSettings AuthorizedSettings);
