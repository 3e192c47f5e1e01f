/*
 * OpenID Connect handler that changes only how nonce cookie keys are named. The nonce is hashed
 * with SHA-256 and Base64-encoded, then every non-alphanumeric character and every "0x" or "0X"
 * pair is replaced with "_". For example, Base64 text "ab+/0x1=" becomes "ab___1_". A null nonce
 * yields a null key.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Owin.Logging;
using Microsoft.Owin.Security.OpenIdConnect;

namespace GarmeFen.Portal.Owin.Authentication
{
	public class WafSafeOpenIdConnectAuthenticationHandler : OpenIdConnectAuthenticationHandler
	{
		private const string Nonce = "nonce.";
		private static readonly Regex SanitizeRegex = new Regex("[^a-zA-Z\\d]|0x", RegexOptions.Compiled | RegexOptions.IgnoreCase);

		public WafSafeOpenIdConnectAuthenticationHandler(ILogger logger)
			: base(logger)
		{
		}

		protected override string GetNonceKey(string nonce)
		{
			if (nonce == null)
			{
				return null;
			}

			using (var hash = SHA256.Create())
			{
				return "OpenIdConnect." +
				       Nonce +
				       Sanitize(Convert.ToBase64String(hash.ComputeHash(Encoding.UTF8.GetBytes(nonce))));
			}
		}

		private static string Sanitize(string cookieName)
		{
			return SanitizeRegex.Replace(cookieName, "_");
		}
	}
}
