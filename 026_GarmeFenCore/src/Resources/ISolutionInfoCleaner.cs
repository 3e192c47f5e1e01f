/*
 * Contravariant per-subtype form of the asynchronous cancellable cleaner returning Task<bool>.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Resources
{
    public interface ISolutionInfoCleaner<in T> where T : Resource
    {
        Task<bool> Clean(T resource, CancellationToken cancellationToken);
    }
}
