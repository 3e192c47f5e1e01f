/*
 * Data source exception for a data gateway that is not connected, wrapping the original error
 * under a fixed localized message; its failure context comes from the pipeline alone, ignoring the
 * failure origin.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;

namespace ObmeDor.Core.DomainModel.Processing;

public class DataGatewayNotConnectedException : DataSourceException
{
    public DataGatewayNotConnectedException(Exception innerException) : base(ProcessingJobText.DataGatewayNotConnectedError, innerException) { }

    public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
    {
        return NoGatewayConnectionFailureContext.FromPipeline(pipeline);
    }
}
