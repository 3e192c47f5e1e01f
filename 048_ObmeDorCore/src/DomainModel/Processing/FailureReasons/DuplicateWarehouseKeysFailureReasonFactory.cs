/*
 * Singleton factory registered only under the generic interface for
 * DuplicateWarehouseKeysFailureContext; Create passes the given context straight into a new
 * DuplicateWarehouseKeysFailureReason.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    [SingleInstance(As =
        [
        typeof(IModellerTaskFailureReasonFactory<DuplicateWarehouseKeysFailureContext>)
        ])]
    public class DuplicateWarehouseKeysFailureReasonFactory : IModellerTaskFailureReasonFactory<DuplicateWarehouseKeysFailureContext>
    {
        public IModellerTaskFailureReason Create(DuplicateWarehouseKeysFailureContext context) => new DuplicateWarehouseKeysFailureReason(context);
    }
}
