/*
 * Checks support login JWTs against the configured support issuer and RSA public key plus the
 * site's external URL. It returns the claims principal when validation succeeds and null
 * otherwise.
 */
using System.Security.Claims;
using System.Web;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Cryptography;
using Pelvazo.Time;

namespace GarmeFen.Portal.Helpers.Authentication
{
	[SingleInstance(As = new[] { typeof(ISupportTokenValidator) })]
	public class SupportTokenValidator : ISupportTokenValidator
	{
		private SupportLogin _settings;
		private ExternalUrl _externalUrl;
		private readonly IJwtTokenValidator _tokenValidator;

		public SupportTokenValidator(
			IClock clock,
			SupportLogin settings,
			ExternalUrl externalUrl)
		{
			_settings = settings;
			_externalUrl = externalUrl;
			// The injected clock is handed to the JWT validator built here rather than kept by
			// this class.
			_tokenValidator = new JwtToken(clock);
		}

		public ClaimsPrincipal ValidSupportPrincipal(string token)
			=>
				_tokenValidator.Validate(
					token,
					_settings.Value.Issuer,
					VirtualPathUtility.RemoveTrailingSlash((string)_externalUrl),
					_settings.Value.RsaPublicKey,
					out var supportPrincipal) ? supportPrincipal : null;
	}
}
