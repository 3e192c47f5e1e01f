/*
 * Decides whether a pipeline's warehouse preview view must be rebuilt by combining three checks:
 * the view's columns against a preview schema built from the pipeline's columns, whether any
 * published view record points at the pipeline's current warehouse table, and a settings-summary
 * comparison done by a comparer. All three checks share one command executor.
 */
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad;

internal sealed class WarehouseViewPreviewStateManager : IWarehouseViewPreviewStateManager
{
    private readonly IWarehouseCommandExecutor              _executor;
    private readonly IWarehouseSchemaBuilder                _warehouseSchemaBuilder;
    private readonly IPipelinePublishedViewRepository       _publishedViewRepository;
    private readonly PipelineSettingSummaryComparer         _summaryComparer;

    public WarehouseViewPreviewStateManager(IWarehouseCommandExecutor    executor, IWarehouseSchemaBuilder warehouseSchemaBuilder, IPipelinePublishedViewRepository publishedViewRepository,
      PipelineSettingSummaryComparer summaryComparer)
    {
      _executor                = executor;
      _warehouseSchemaBuilder  = warehouseSchemaBuilder;
      _publishedViewRepository = publishedViewRepository;
      _summaryComparer         = summaryComparer;
    }

    /// <summary>
    /// Stale as soon as any check fails; because || short-circuits, the repository lookup and
    /// summary comparison run only while the earlier checks pass.
    /// </summary>
    public bool IsStale( IPipeline pipeline, CancellationToken cancellationToken )
      => !ViewContainsColumnsEquivalentForData( pipeline, cancellationToken ) || PipelineViewNotPublished( pipeline, cancellationToken ) || !SummariesEqual( pipeline, cancellationToken );

    private bool ViewContainsColumnsEquivalentForData( IPipeline pipeline, CancellationToken cancellationToken )
    {
      WarehouseTableSchema viewSchema = _warehouseSchemaBuilder.BuildForWarehousePreview( pipeline.Schema.Columns );

      return _executor.ViewContainsColumnsEquivalentForData( pipeline.WarehouseTableId, viewSchema.Columns, cancellationToken );
    }

    /// <summary>
    /// An empty result from the repository also counts as not published, so a pipeline with no
    /// recorded views is always stale.
    /// </summary>
    private bool PipelineViewNotPublished( IPipeline pipeline, CancellationToken cancellationToken )
      => _publishedViewRepository.RetrievePipelinePublishedViews( pipeline.Id, cancellationToken ).None( v => IsCurrentTableId( pipeline, v ) );

    /// <summary>
    /// Table ids are matched with the executor's schema info passed as context.
    /// </summary>
    private bool IsCurrentTableId( IPipeline pipeline, DatabaseView view )
      => view.TableId.EqualsTableId( pipeline.WarehouseTableId, _executor.SchemaInfo );

    private bool SummariesEqual( IPipeline pipeline, CancellationToken cancellationToken )
      => _summaryComparer.SummariesEqual( pipeline, _executor, cancellationToken );
}
