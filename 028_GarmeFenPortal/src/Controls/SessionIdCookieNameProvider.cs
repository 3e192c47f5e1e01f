namespace GarmeFen.Portal.Controls;

using System;
using System.Configuration;
using System.Web.Configuration;

/// <summary>Implementation of <see cref="ISessionIdCookieNameProvider"/> that reads the session ID cookie name from web.config.</summary>
public class SessionIdCookieNameProvider : ISessionIdCookieNameProvider
{
	/// <summary>Gets the session id cookie name.</summary>
	/// <value>The session id cookie name.</value>
	public string SessionIdCookieName => _cookieName.Value;

	/// <summary>
	/// The section is read once on first access and cached for the lifetime of this instance.
	/// </summary>
	private readonly Lazy<string> _cookieName = new(GetCookieName);

	/// <summary>
	/// Throws if the sessionState section is missing, since the cast result is dereferenced
	/// directly.
	/// </summary>
	private static string GetCookieName() =>
		((SessionStateSection)ConfigurationManager.GetSection(@"system.web/sessionState")).CookieName;
}
