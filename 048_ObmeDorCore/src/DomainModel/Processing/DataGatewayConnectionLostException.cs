/*
 * Data source exception signalling a lost data gateway connection, carrying a fixed localized
 * message and the original error; its failure context is built from the pipeline alone.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;

namespace ObmeDor.Core.DomainModel.Processing
{
    public class DataGatewayConnectionLostException : DataSourceException
    {
        public DataGatewayConnectionLostException(Exception innerException) : base(ProcessingJobText.DataGatewayConnectionLostException, innerException) { }

        public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
        {
            return GatewayConnectionLostFailureContext.FromPipeline(pipeline);
        }
    }
}
