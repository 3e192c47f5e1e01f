/*
 * Authenticates OWIN requests from a Bearer token in the Authorization header while the Teams SSO
 * switch is on. It picks popup or Entra ID validation for the token and signs the resulting
 * identity in.
 */
using System;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Infrastructure;
using Serilog;
using SerilogTracing;
using System.Threading.Tasks;
using GarmeFen.Core;

namespace GarmeFen.Portal.Owin.Authentication;

internal class TeamsSsoAuthenticationHandler : AuthenticationHandler<TeamsSsoAuthenticationOptions>
{
	private readonly IMicrosoftTeamsUserAuthenticator _userAuthenticator;
	private ILogger _logger;


	public TeamsSsoAuthenticationHandler(TeamsSsoAuthenticationOptions options)
	{
		_userAuthenticator = options.UserAuthenticator;
		_logger = options.Logger;
	}


	/// <summary>
	/// Runs on every request and always returns false, so later middleware runs whether or not a
	/// sign-in happened.
	/// </summary>
	public override async Task<bool> InvokeAsync()
	{
		var ticket = await AuthenticateAsync().ConfigureAwait(false);
		if (ticket?.Identity != null)
			Context.Authentication.SignIn(ticket.Properties, ticket.Identity);

		return false;
	}


	protected override async Task<AuthenticationTicket?> AuthenticateCoreAsync()
	{
		if (CoreSwitch.TeamsAppSso.Enabled)
			return await TicketFromBearerToken().ConfigureAwait(false);
		else
			return null;
	}


	private async Task<AuthenticationTicket?> TicketFromBearerToken()
	{
		var authenticationHeader = Context.Request.Headers["Authorization"];
		var tokenType = Context.Request.Headers["TokenType"];
		// A request counts as a popup response if PopupAuthResponse appears anywhere in the query
		// string or equals the TokenType header.
		var isIframePopup = Context.Request.QueryString.Value.Contains("PopupAuthResponse") || tokenType == "PopupAuthResponse";

		// Requests without an Authorization header starting with "Bearer " skip validation and get
		// a null ticket.
		if (authenticationHeader?.StartsWith("Bearer ") is true)
			using (var activity = _logger.StartActivity(Serilog.Events.LogEventLevel.Information, "Authenticating user from teams token"))
				try
				{
					var token = authenticationHeader.Replace("Bearer ", "");
					var validationResult = isIframePopup ? await _userAuthenticator.ValidateTeamsPopupToken(token).ConfigureAwait(false) :
																	await _userAuthenticator.ValidateEntraIdSsoToken(token).ConfigureAwait(false);
					_logger.Debug("Getting authentication ticket from successfully validated token");

					return await _userAuthenticator.AuthenticationTicketFromTokenValidationResult(validationResult, "ApplicationCookie").ConfigureAwait(false);
				}
				catch (Exception exception)
				{
					// Any validation or user lookup failure is recorded on the activity and
					// swallowed, so the request continues unauthenticated.
					activity.Complete(Serilog.Events.LogEventLevel.Error, exception);
				}

		return null;
	}
}
