/*
 * Forwards change-tracking pipeline finalization to two injected collaborators: publishing the
 * final schema goes to the publisher, materializing the table goes to the materializer, and each
 * argument passes through unchanged. No other state is kept, and the code imposes no order between
 * the two calls.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;

using Pelvazo.Collections;
using Pelvazo.Logging;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	/// <summary>
	/// Registered per dependency and exposed as IChangeTrackingPipelineFinalizer, so each
	/// resolution yields a fresh instance.
	/// </summary>
	[InstancePerDependency(As = [typeof(IChangeTrackingPipelineFinalizer)])]
	public class ChangeTrackingPipelineFinalizer : IChangeTrackingPipelineFinalizer
	{
		private ChangeTrackingPipelinePublisher _changeTrackingPipelinePublisher;
		private ChangeTrackingTableMaterializer _changeTrackingTableMaterializer;

		public ChangeTrackingPipelineFinalizer(
			ChangeTrackingPipelinePublisher changeTrackingPipelinePublisher,
			ChangeTrackingTableMaterializer changeTrackingTableMaterializer)
		{
			_changeTrackingPipelinePublisher = changeTrackingPipelinePublisher;
			_changeTrackingTableMaterializer = changeTrackingTableMaterializer;
		}

		/// <summary>
		/// Delegates directly to the publisher; no timestamp or materialization info is involved
		/// here.
		/// </summary>
		public void PublishFinalSchema(IProcessingContext context, IPipeline pipeline, IWarehouseOperationContext warehouseContext, WarehouseTableSchema finalSchema, ModelProcessOptions modelProcessOptions, ILogger logger, CancellationToken cancellationToken)
		{
			_changeTrackingPipelinePublisher.Publish(
				context, pipeline, warehouseContext, finalSchema, modelProcessOptions, logger, cancellationToken);
		}

		/// <summary>
		/// Delegates directly to the materializer; unlike publishing, it takes no processing
		/// context but needs the timestamp, incremental-load settings and materialization info.
		/// </summary>
		public void FinalizeFinalSchema(IPipeline pipeline, IWarehouseOperationContext warehouseContext, WarehouseTableSchema finalSchema, WarehouseTimeStamp timestamp, ProcessIncrementalLoadSettings processIncrementalLoadSettings, MaterializeResultInfo materializeInfo, ModelProcessOptions modelProcessOptions, PipelineSettingSummary pipelineSettingSummary, ILogger logger, CancellationToken cancellationToken)
		{
			_changeTrackingTableMaterializer.Materialize(
				pipeline, warehouseContext, finalSchema, timestamp, processIncrementalLoadSettings, materializeInfo, modelProcessOptions, pipelineSettingSummary, logger, cancellationToken);
		}
	}
}
