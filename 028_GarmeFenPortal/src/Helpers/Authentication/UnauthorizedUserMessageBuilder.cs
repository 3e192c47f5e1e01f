/*
 * Builds an HTML unauthorized-access message that differs for the guest user and for signed-in
 * users. Build picks the branch, and each branch joins two localized lines with a br tag. Action
 * links come from the URL resolver, and whether a sign-out link appears depends on the
 * authentication mechanism.
 */
using GarmeFen.Core.Security;
using GarmeFen.Portal.Pages;
using Pelvazo.Helpers;
using Pelvazo.Web.Core.Api;


namespace GarmeFen.Portal.Helpers.Authentication
{
	public class UnauthorizedUserMessageBuilder : IUnauthorizedUserMessageBuilder
	{
		private readonly IUserProvider _user;
		private readonly IUrlResolver _urlResolver;
		private readonly GarmeFen.Portal.Helpers.Authentication.IAuthenticationMechanism _authenticationMechanism;

		public UnauthorizedUserMessageBuilder(IUserProvider user, IUrlResolver urlResolver, GarmeFen.Portal.Helpers.Authentication.IAuthenticationMechanism authenticationMechanism)
		{
			_user = user;
			_urlResolver = urlResolver;
			_authenticationMechanism = authenticationMechanism;
		}

		public string Build()
		{
			// Both branches cast the current user to SecurityPrincipal, so any other principal
			// type throws InvalidCastException.
			return IsGuestUser ? BuildUnauthorizedGuestUser() : BuildUnauthorizedUser();
		}

		private string BuildUnauthorizedGuestUser()
		{
			return string.Format("{0}<br>{1}"
				, PageText.Message_GuestUser
				, string.Format(PageText.Message_SignIn, _urlResolver.Action("Login", "User")));
		}

		private string BuildUnauthorizedUser()
		{
			var message1 = string.Format(PageText.Message_NotPelvazoUser, ((SecurityPrincipal)_user.User).DisplayId.ToHtml());
			// When the mechanism cannot log out, the message asks for access without offering a
			// sign-out link.
			var message2 = _authenticationMechanism.CanLogout
				? string.Format(PageText.Message_SignOutOrAskAccess, _urlResolver.Action("Logout", "User"))
				: PageText.Message_AskAccess;

			return string.Format("{0}<br>{1}", message1, message2);
		}

		private bool IsGuestUser
		{
			// Compares the current user with InternalUsers.GuestUser using the == operator on
			// SecurityPrincipal.
			get { return (SecurityPrincipal) _user.User == InternalUsers.GuestUser; }
		}
	}
}
