using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Base of the copiers that carry non-restored data for one resource type: every copier is
    /// registered (INonRestoredDataCopier), and each acts only when both resources are of its type.
    /// </summary>
    public abstract class TypedNonRestoredResourceDataCopier<TResource> : INonRestoredDataCopier
        where TResource : Resource
    {
        public Task CopyNonRestoredData(Resource current, Resource restored, CancellationToken cancellationToken)
        {
            if (current is TResource typedCurrent && restored is TResource typedRestored)
            {
                return CopyNonRestoredData(typedCurrent, typedRestored, cancellationToken);
            }

            return Task.CompletedTask;
        }

        protected abstract Task CopyNonRestoredData(TResource current, TResource restored, CancellationToken cancellationToken);
    }
}
