/*
 * Publishes a data-entry loader's staging table to the warehouse. Publish takes the staging
 * repository from the pipeline's table repository and builds a staging schema from the loader's
 * staging columns and keys under the given process options. It then hands the work to
 * LoaderWithStagingTablePublisher, passing the warehouse command executor and the source-load
 * repository factory. The pipeline name from the processing context identifies the final staging
 * table.
 */
using System.Threading;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	public class FromDataEntryLoaderPublisher : IFromDataEntryLoaderPublisher
	{
		/// <summary>
		/// The warehouse operation context is fixed at construction, so every Publish call runs
		/// against that context's command executor.
		/// </summary>
		public FromDataEntryLoaderPublisher(
			IWarehouseOperationContext warehouseOperationContext,
			IWarehouseSchemaBuilder warehouseSchemaBuilder,
			ISourceLoadRepositoryFactory sourceLoadRepositoryFactory,
			TableRepositoryFactory tableRepositoryFactory
		)
		{
			this.warehouseOperationContext = warehouseOperationContext;
			this.warehouseSchemaBuilder = warehouseSchemaBuilder;
			this.sourceLoadRepositoryFactory = sourceLoadRepositoryFactory;
			this.tableRepositoryFactory = tableRepositoryFactory;
		}

		private readonly IWarehouseOperationContext warehouseOperationContext;
		private readonly IWarehouseSchemaBuilder warehouseSchemaBuilder;
		private readonly ISourceLoadRepositoryFactory sourceLoadRepositoryFactory;
		private readonly TableRepositoryFactory tableRepositoryFactory;

		public void Publish(
			IPipeline<IFromDataEntryLoader> pipeline,
			IProcessingContext context,
			ModelProcessOptions modelProcessOptions,
			ILogger logger,
			CancellationToken cancellationToken
		)
		{
			var commandExecutor = warehouseOperationContext.CommandExecutor;
			var tableRepository = tableRepositoryFactory.Create(pipeline, commandExecutor);
			// Only the staging part of the pipeline's repository is passed on to the publisher.
			var dataSupplierTableRepository = tableRepository.StagingTableRepository;
			var loader = pipeline.Loader;
			var staging = loader.StagingSchema;
			var stagingTableSchema = warehouseSchemaBuilder.BuildForStaging(staging.Columns, loader.Keys, modelProcessOptions);
			var publisher = new LoaderWithStagingTablePublisher(
				commandExecutor,
				dataSupplierTableRepository,
				sourceLoadRepositoryFactory
			);
			// The table id comes from the processing context's pipeline name, converted to string,
			// rather than from the loader. The logger and cancellation token are forwarded
			// unchanged.
			publisher.Publish(new LoaderFinalStagingTableId((string)context.PipelineName), stagingTableSchema, [], logger, cancellationToken);
		}
	}
}
