/*
 * Registered as a single shared instance for
 * IModellerTaskFailureReasonFactory<DataSourceTimeoutFailureContext>, it creates a new
 * DataSourceTimeoutFailureReason for every context passed in and keeps no state.
 */
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<DataSourceTimeoutFailureContext>)])]
public class DataSourceTimeoutFailureReasonFactory : IModellerTaskFailureReasonFactory<DataSourceTimeoutFailureContext>
{
    public IModellerTaskFailureReason Create(DataSourceTimeoutFailureContext context)
    {
        return new DataSourceTimeoutFailureReason(context);
    }
}
