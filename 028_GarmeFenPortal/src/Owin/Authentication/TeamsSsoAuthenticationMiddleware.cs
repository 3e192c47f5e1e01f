/*
 * OWIN authentication middleware for Teams single sign-on, which hands its options to a new
 * TeamsSsoAuthenticationHandler each time the base class asks for a handler.
 */
using Microsoft.Owin;
using Microsoft.Owin.Security.Infrastructure;
using Microsoft.Owin.Security.OAuth;

namespace GarmeFen.Portal.Owin.Authentication
{
    internal class TeamsSsoAuthenticationMiddleware : AuthenticationMiddleware<TeamsSsoAuthenticationOptions>
    {
        public TeamsSsoAuthenticationMiddleware(OwinMiddleware next, TeamsSsoAuthenticationOptions options) : base(next, options)
        {
        }

        protected override AuthenticationHandler<TeamsSsoAuthenticationOptions> CreateHandler() => new TeamsSsoAuthenticationHandler(Options);
    }
}
