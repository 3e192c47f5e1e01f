/*
 * Registered as a single shared instance for
 * IModellerTaskFailureReasonFactory<DataSourceErrorFailureContext>, it wraps each context it
 * receives in a new DataSourceErrorFailureReason and keeps no state of its own.
 */
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<DataSourceErrorFailureContext>)])]
public class DataSourceErrorFailureReasonFactory : IModellerTaskFailureReasonFactory<DataSourceErrorFailureContext>
{
    public IModellerTaskFailureReason Create(DataSourceErrorFailureContext context)
    {
        return new DataSourceErrorFailureReason(context);
    }
}
