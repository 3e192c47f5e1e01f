/*
 * Host start-up failure built through the parameterless base constructor, so it keeps the generic
 * message. Only the failure mode in its context differs.
 */
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;

namespace ObmeDor.Core.Exceptions;

public class DataSourceHostProcessStartupTimedOutException : DataSourceHostProcessFailedToStartException
{
    public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
    {
        return new DataSourceProcessFailedToStartContext(
            PipelineHelper.DataGatewayName(pipeline),
            PipelineHelper.DataGatewayId(pipeline),
            "DataSourceHostProcessStartupTimedOut");
    }
}
