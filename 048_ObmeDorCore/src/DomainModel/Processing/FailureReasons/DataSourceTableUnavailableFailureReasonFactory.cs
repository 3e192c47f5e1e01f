/*
 * Turns a data-source-table-unavailable context into its failure reason. Autofac holds one shared
 * instance, exposed only as the factory interface for that context.
 */
using Autofac.AttributeExtensions;
using global::GarmeFen.Core.BackgroundTasks;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(
    As = [typeof(IModellerTaskFailureReasonFactory<DataSourceTableUnavailableFailureContext>)])]
public class DataSourceTableUnavailableFailureReasonFactory
    : IModellerTaskFailureReasonFactory<DataSourceTableUnavailableFailureContext>
{
    public IModellerTaskFailureReason Create(DataSourceTableUnavailableFailureContext context)
    {
        // The context is handed over unchanged.
        return new DataSourceTableUnavailableFailureReason(context);
    }
}
