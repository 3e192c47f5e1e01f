/*
 * Hands out an Okta client context; because that context is IDisposable, the caller owns its
 * disposal.
 */
namespace GarmeFen.Core.Security
{
	public interface IOktaClientFactory
	{
		IOktaClientContext Create();
	}
}
