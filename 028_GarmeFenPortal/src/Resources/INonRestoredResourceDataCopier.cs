/*
 * Defines one asynchronous, cancellable operation that takes a current Resource and a restored
 * Resource and returns a Task.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources
{
    public interface INonRestoredResourceDataCopier
    {
        Task CopyNonRestoredData(Resource current, Resource restored, CancellationToken cancellationToken);
    }
}
