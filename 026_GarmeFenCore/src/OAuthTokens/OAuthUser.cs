namespace GarmeFen.Core.OAuthTokens;

/// <summary>
/// The user who authorized a set of tokens, by display name (068's authenticator maps the token endpoint's user to it).
/// </summary>
public record OAuthUser(string DisplayName);
