/*
 * Singleton factory for warehouse insert contexts; Create wraps the supplied context in a new
 * reason, and no text is produced until GetMessage is called.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<WarehouseDataInsertNullFailureContext>)])]
public class WarehouseDataInsertNullFailureReasonFactory : IModellerTaskFailureReasonFactory<WarehouseDataInsertNullFailureContext>
{
    public IModellerTaskFailureReason Create(WarehouseDataInsertNullFailureContext context) => new WarehouseDataInsertNullFailureReason(context);
}
