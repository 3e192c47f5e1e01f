/*
 * Asynchronous, cancellable cleaner for one resource, returning its bool result as Task<bool>.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Resources
{
	public interface ISolutionContentInfoCleaner
	{
        Task<bool> Clean(Resource resource, CancellationToken cancellationToken);
	}
}
