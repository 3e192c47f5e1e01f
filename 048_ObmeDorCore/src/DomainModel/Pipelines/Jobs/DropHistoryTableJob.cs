/*
 * Drops a pipeline's history table when it exists and removes the pipeline's entry from the
 * published history tables record. The factory builds the repository over the same executor from
 * the operation context that is used for the drop. The job does nothing when the pipeline has no
 * history step. A WarehouseException from the check, drop or record removal is logged and stored,
 * which puts the job in error instead of throwing.
 */
using System.Threading;

using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Attributes;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
	[NoAutomaticRegistration]
	class DropHistoryTableJob : DomainModel.Processing.Jobs.Job, IDropHistoryTableJob
	{
		private readonly IPipeline pipeline;
		private readonly IWarehouseCommandExecutor commandExecutor;
		private readonly IProcessTableIdGenerator tableIdGenerator;
		private readonly IHistoryStepProvider historyStepProvider;
		private readonly IPublishedHistoryTablesRepository publishedHistoryTablesRepository;

		public DropHistoryTableJob(IPipeline pipeline, IWarehouseCommandExecutor commandExecutor, IProcessTableIdGenerator tableIdGenerator, IHistoryStepProvider historyStepProvider, IPublishedHistoryTablesRepository publishedHistoryTablesRepository)
		{
			this.pipeline = pipeline;
			this.commandExecutor = commandExecutor;
			this.tableIdGenerator = tableIdGenerator;
			this.historyStepProvider = historyStepProvider;
			this.publishedHistoryTablesRepository = publishedHistoryTablesRepository;
		}

		protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
		{
			// Without a history step there is no table to drop, and the published record is left
			// unchanged.
			var historyStep = historyStepProvider.GetHistoryStep(pipeline);
			if (historyStep != null)
			{
				var historyTableId = tableIdGenerator.CreateHistoryTableId(historyStep);
				// The check, drop and record removal share one try block, so if the drop throws,
				// the published entry is not removed.
				try
				{
					if (commandExecutor.TableExists(historyTableId, cancellationToken))
					{
						commandExecutor.DropTable(historyTableId, cancellationToken);
					}

					// Remove from list of published history tables regardless, otherwise if a create
					// then fails the table won't be protected from deletion permanently.
					publishedHistoryTablesRepository.Delete(pipeline.Id);
				}
				catch (WarehouseException ex)
				{
					// Stored rather than rethrown; IsInError then reports true and the Fail error
					// behaviour applies.
					logger.Warning(ex, "Failed to drop history table {PipelineId} {StepId}", pipeline.Id, historyStep.Id);
					WarehouseException = ex;
				}
			}
		}

		public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
		public WarehouseException? WarehouseException { get; private set; }
		protected override bool IsInError => WarehouseException is not null;
	}

	/// <summary>
	/// Single instance; all jobs it creates share the id generator, step provider and repository
	/// factory.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IDropHistoryTableJobFactory) })]
	class DropHistoryTableJobFactory : IDropHistoryTableJobFactory
	{
		private readonly IProcessTableIdGenerator tableIdGenerator;
		private readonly IHistoryStepProvider historyStepProvider;
		private readonly IPublishedHistoryTablesRepositoryFactory publishedHistoryTablesRepositoryFactory;

		public DropHistoryTableJobFactory(IProcessTableIdGenerator tableIdGenerator, IHistoryStepProvider historyStepProvider, IPublishedHistoryTablesRepositoryFactory publishedHistoryTablesRepositoryFactory)
		{
			this.tableIdGenerator = tableIdGenerator;
			this.historyStepProvider = historyStepProvider;
			this.publishedHistoryTablesRepositoryFactory = publishedHistoryTablesRepositoryFactory;
		}

		// Takes the executor from the operation context and builds the repository over that same
		// executor, so the drop and the record removal both go through one executor.
		public IDropHistoryTableJob Create(IPipeline pipeline, IWarehouseOperationContext warehouseOperationContext)
		{
			var commandExecutor = warehouseOperationContext.CommandExecutor;
			var publishedHistoryTablesRepository = publishedHistoryTablesRepositoryFactory.Create(commandExecutor);
			return new DropHistoryTableJob(pipeline, commandExecutor, tableIdGenerator, historyStepProvider, publishedHistoryTablesRepository);
		}
	}
}
