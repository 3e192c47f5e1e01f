using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// The copier a rollback calls (ConflictResolutionController): hands the resources to the
    /// INonRestoredDataCopier registered for the resource's type ([ImplementationFor]); a type with
    /// none has nothing to carry over.
    /// </summary>
    [SingleInstance(As = new[] { typeof(INonRestoredResourceDataCopier) })]
    public class NonRestoredResourceDataCopier : INonRestoredResourceDataCopier
    {
        private readonly IIndex<System.Type, INonRestoredDataCopier> _copiersByResourceType;

        public NonRestoredResourceDataCopier(IIndex<System.Type, INonRestoredDataCopier> copiersByResourceType)
        {
            _copiersByResourceType = copiersByResourceType;
        }

        public Task CopyNonRestoredData(Resource current, Resource restored, CancellationToken cancellationToken)
            => _copiersByResourceType.TryGetValue(restored.GetType(), out var copier)
                ? copier!.CopyNonRestoredData(current, restored, cancellationToken)
                : Task.CompletedTask;
    }
}
