using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Security;

/// <summary>
/// Provides the issuer as defined by the 'WsFederationConfiguration'.
/// </summary>
public interface IAdfsIssuerProvider
{
	/// <summary>
	/// Asynchronous because the issuer comes from the WS-Federation configuration.
	/// </summary>
	Task<string> GetIssuer(CancellationToken cancellationToken);
}
