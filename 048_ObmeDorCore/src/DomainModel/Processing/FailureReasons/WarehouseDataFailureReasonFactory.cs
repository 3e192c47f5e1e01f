/*
 * Wraps a warehouse data context in its failure reason; registered as one shared instance under
 * the generic factory interface for that context type.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<WarehouseDataFailureContext>)])]
public class WarehouseDataFailureReasonFactory : IModellerTaskFailureReasonFactory<WarehouseDataFailureContext>
{
    public IModellerTaskFailureReason Create(WarehouseDataFailureContext context)
    {
        return new WarehouseDataFailureReason(context);
    }
}
