/*
 * Produces the warehouse database creation failure reason; the empty context carries no data, so
 * it is ignored, and the attribute registers one shared factory instance under the generic
 * interface.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<WarehouseDatabaseCreationFailureContext>)])]
public class WarehouseDatabaseCreationFailureReasonFactory : IModellerTaskFailureReasonFactory<WarehouseDatabaseCreationFailureContext>
{
    public IModellerTaskFailureReason Create(WarehouseDatabaseCreationFailureContext context)
    {
        return new WarehouseDatabaseCreationFailureReason();
    }
}
