/*
 * Reports that a data source channel or process did not start within its time limit, wrapping the
 * timeout under a fixed message. Its failure context carries the pipeline's gateway name and id
 * plus a fixed failure-mode string.
 */
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using Pelvazo.Threading;

namespace ObmeDor.Core.Exceptions;

public class DataSourceChannelOrProcessFailedToStartInTimeException : DataSourceException
{
    public DataSourceChannelOrProcessFailedToStartInTimeException(TaskTimedOutException innerException)
        : base(ProcessingJobText.DataSourceChannelOrProcessFailtToStartInTime, innerException)
    {
    }

    public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
    {
        // This replaces the base mapping from the inner exception, so the timeout itself never
        // picks the context.
        return new DataSourceProcessFailedToStartContext(
            PipelineHelper.DataGatewayName(pipeline),
            PipelineHelper.DataGatewayId(pipeline),
            "DataSourceChannelOrProcessFailedToStartInTime");
    }
}
