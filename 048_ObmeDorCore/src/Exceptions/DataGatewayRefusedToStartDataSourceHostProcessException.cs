/*
 * Marks a start failure in which the data gateway refused to start the data source host process.
 * It wraps a deserialized remote exception.
 */
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using Pelvazo.Wamp;

namespace ObmeDor.Core.Exceptions
{
    public class DataGatewayRefusedToStartDataSourceHostProcessException : DataSourceHostProcessFailedToStartException
    {
        public DataGatewayRefusedToStartDataSourceHostProcessException(DeserializedException exception) : base(exception)
        {
        }

        /// <summary>
        /// originOfFailure is ignored; the context carries the pipeline's gateway name and id plus
        /// a fixed reason string for this case.
        /// </summary>
        public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure) =>
            new DataSourceProcessFailedToStartContext(PipelineHelper.DataGatewayName(pipeline), PipelineHelper.DataGatewayId(pipeline), "DataGatewayRefusedToStartDataSourceHostProcess");
    }
}
