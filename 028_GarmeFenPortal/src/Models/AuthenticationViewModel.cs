/*
 * Carries the data an authentication view needs: the guest-licensing flag, token, security
 * configuration, return URL and application name.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Models
{
	[UsedInTypeScript]
	public class AuthenticationViewModel
	{
		public bool IsLicensedForGuestUser { get; set; }

		public string Token { get; set; }

		public SecurityConfigurationViewModel SecurityConfiguration { get; set; }

		public string ReturnUrl { get; set; }

		public string ApplicationName { get; set; }
	}
}
