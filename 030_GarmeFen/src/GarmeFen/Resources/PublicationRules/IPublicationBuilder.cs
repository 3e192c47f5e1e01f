/*
 * Asynchronously builds a TResult from a queued publication item, taking a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Resources.PublicationRules
{
    public interface IPublicationBuilder<in T, TResult> where T : IQueuedPublication
    {
        Task<TResult> Build(T item, CancellationToken cancellationToken);
    }
}
