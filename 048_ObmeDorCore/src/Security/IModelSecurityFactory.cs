/*
 * Asynchronously builds a ModelSecurity object under a cancellation token.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Security.Warehouse;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.Core.Security
{
	public interface IModelSecurityFactory
	{
		Task<ModelSecurity> CreateSecurity(CancellationToken cancellationToken);
	}
}
