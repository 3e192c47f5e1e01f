/*
 * Creates a reference-counted Okta client wrapper from an issuer URL and an API key.
 */
namespace GarmeFen.Core.Security
{
	public interface IOktaClientRefFactory
	{
		IOktaClientRef Create(string clientIssuerUrl, string apiKey);
	}
}
