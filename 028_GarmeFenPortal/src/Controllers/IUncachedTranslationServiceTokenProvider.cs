/*
 * Declares two token providers with identical GetToken signatures. Because they are distinct
 * types, an implementation of one does not satisfy the other.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Portal.Controllers
{
	public interface ITranslationServiceTokenProvider
	{
		Task<string> GetToken(CancellationToken cancellationToken);
	}

	public interface IUncachedTranslationServiceTokenProvider
	{
		Task<string> GetToken(CancellationToken cancellationToken);
	}
}
