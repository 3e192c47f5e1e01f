/*
 * Decides whether a pipeline's warehouse preview table is out of date by running three checks. The
 * first asks the executor whether the table holds columns equivalent to the preview schema built
 * from the pipeline's columns. The second checks whether the published table recorded for the
 * pipeline is missing or differs from the pipeline's current warehouse table. The third compares
 * the stored pipeline setting summary with the pipeline through the summary comparer. All three
 * checks use the same executor.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
	internal class WarehouseTablePreviewStateManager :
		IWarehouseTablePreviewStateManager
	{
		private IWarehouseCommandExecutor _executor;
		private IWarehouseSchemaBuilder _warehouseSchemaBuilder;
		private IPipelinePublishedWarehouseTablesRepository _pipelinePublishedTablesRepository;
		private PipelineSettingSummaryComparer _summaryComparer;

		public WarehouseTablePreviewStateManager(
			IWarehouseCommandExecutor executor,
			IWarehouseSchemaBuilder warehouseSchemaBuilder,
			IPipelinePublishedWarehouseTablesRepository pipelinePublishedTablesRepository,
			PipelineSettingSummaryComparer summaryComparer)
		{
			_executor = executor;
			_warehouseSchemaBuilder = warehouseSchemaBuilder;
			_pipelinePublishedTablesRepository = pipelinePublishedTablesRepository;
			_summaryComparer = summaryComparer;
		}

		/// <summary>
		/// The checks short-circuit from left to right. Once a column mismatch is found, neither
		/// the publish lookup nor the summary comparison runs.
		/// </summary>
		public bool IsStale(IPipeline pipeline, CancellationToken cancellationToken) 
			=>
				!TableContainsColumnsEquivalentForData(pipeline, cancellationToken)
				|| PipelineTableNotPublished(pipeline, cancellationToken)
				|| !SummariesEqual(pipeline, cancellationToken);

		private bool TableContainsColumnsEquivalentForData(
			IPipeline pipeline,
			CancellationToken cancellationToken)
		{
			var schema = _warehouseSchemaBuilder.BuildForWarehousePreview(pipeline.Schema.Columns);
			return _executor.TableContainsColumnsEquivalentForData(
				pipeline.WarehouseTableId,
				schema.Columns,
				cancellationToken);
		}

		/// <summary>
		/// The pattern "is var" always matches and only binds publishedTableId. The result
		/// therefore depends on whether the id is null or names a different table once both are
		/// resolved through SchemaInfo.
		/// </summary>
		private bool PipelineTableNotPublished(IPipeline pipeline, CancellationToken cancellationToken) 
			=> 
				_pipelinePublishedTablesRepository.RetrievePublishedWarehouseTableId(pipeline.Id, cancellationToken)
					is var publishedTableId
				&& (publishedTableId == null 
				    || !publishedTableId.EqualsTableId(pipeline.WarehouseTableId, _executor.SchemaInfo));

		private bool SummariesEqual(
			IPipeline pipeline,
			CancellationToken cancellationToken)
		{
			return _summaryComparer.SummariesEqual(pipeline, _executor, cancellationToken);
		}
	}
}
