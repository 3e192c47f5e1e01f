/*
 * Options that carry the user authenticator and logger to each handler; the authentication type is
 * the literal string passed to the base constructor.
 */
using Microsoft.Owin.Security;
using Serilog;

namespace GarmeFen.Portal.Owin.Authentication;

internal class TeamsSsoAuthenticationOptions : AuthenticationOptions
{
	public TeamsSsoAuthenticationOptions(
		IMicrosoftTeamsUserAuthenticator userAuthenticator,
		ILogger logger)
		: base("AuthenticationTypes.Federation")
	{
		UserAuthenticator = userAuthenticator;
		Logger = logger;
	}


	public IMicrosoftTeamsUserAuthenticator UserAuthenticator { get; }
	public ILogger Logger { get; }
}
