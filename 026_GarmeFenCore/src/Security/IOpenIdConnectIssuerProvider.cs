/*
 * Supplies the OpenID Connect issuer string asynchronously, cancellable through the token passed
 * in.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Security
{
	public interface IOpenIdConnectIssuerProvider
	{
		Task<string> GetIssuer(CancellationToken cancellationToken);
	}
}
