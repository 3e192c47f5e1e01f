/*
 * Carries an authentication response, optionally paired with a token string.
 */
namespace GarmeFen.Portal.Controllers;

public record AuthenticationInfo(AuthResponse Response, string? Token = null);
