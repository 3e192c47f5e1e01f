using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.MsSqlServer
{
    /// <summary>
    /// The error which gets thrown where a query cannot get executed due to 
    /// identifier limits.
    /// </summary>
    public class QueryIdentifiersLimitExceededException : WarehouseException
    {
        public QueryIdentifiersLimitExceededException(Exception exception)
            : base(MsSqlServerWarehouseText.QueryIdentifiersLimitExceededException, exception)
        {
        }

        public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
        {
            // The failure context carries only the pipeline's display name in the default culture.
            return new QueryIdentifiersLimitExceededFailureContext(pipeline.Name.Display.DefaultCultureValue);
        }
    }
}
