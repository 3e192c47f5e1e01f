/*
 * Signals that the data source host process failed to start, with or without a cause, under one
 * shared message. Its failure context reports the pipeline's gateway name and id with no failure
 * mode.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;

namespace ObmeDor.Core.Exceptions;

public class DataSourceHostProcessFailedToStartException : DataSourceException
{
    private static string _failureMessage = "The data source host process failed to start";

    public DataSourceHostProcessFailedToStartException() : base(_failureMessage)
    {
    }

    public DataSourceHostProcessFailedToStartException(Exception innerException) : base(_failureMessage, innerException)
    {
    }

    public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
    {
        // A null FailureMode marks the generic case. The timed-out subclass passes a named mode
        // instead.
        return new DataSourceProcessFailedToStartContext(
            PipelineHelper.DataGatewayName(pipeline),
            PipelineHelper.DataGatewayId(pipeline),
            FailureMode: null);
    }
}
