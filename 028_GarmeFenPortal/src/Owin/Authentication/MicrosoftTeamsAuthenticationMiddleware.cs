/*
 * OWIN authentication middleware that plugs the Teams SSO handler into the request pipeline.
 */
using Microsoft.Owin;
using Microsoft.Owin.Security.Infrastructure;
using Serilog;

namespace GarmeFen.Portal.Owin.Authentication;

internal class MicrosoftTeamsAuthenticationMiddleware : AuthenticationMiddleware<TeamsSsoAuthenticationOptions>
{
	public MicrosoftTeamsAuthenticationMiddleware(OwinMiddleware next, TeamsSsoAuthenticationOptions options)
		: base(next, options)
	{
	}


	/// <summary>
	/// A fresh handler is built for each request, and all of them share this one options instance.
	/// </summary>
	protected override AuthenticationHandler<TeamsSsoAuthenticationOptions> CreateHandler() => new TeamsSsoAuthenticationHandler(Options);
}
