/*
 * Wraps an exception raised while producing a query plan, formatting its message into warehouse
 * error text and keeping it as the inner exception.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer
{
	public class QueryPlanGenerationErrorException : WarehouseException
	{
		public QueryPlanGenerationErrorException(Exception exception) : base(MsSqlServerWarehouseText.CouldNotProduceQueryPlan.FormatWith(exception.Message), exception)
		{
		}

		/// <summary>
		/// Reports the pipeline's display name in the default culture and ignores originOfFailure.
		/// </summary>
		public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
		{
			return new QueryPlanGenerationFailureContext(pipeline.Name.Display.DefaultCultureValue);
		}
	}
}
