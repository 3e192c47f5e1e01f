/*
 * Finalizes a preview for a pipeline whose steps run. It builds a warehouse preview schema from
 * the pipeline's columns and reads the shared preview timestamp. Then, by materialization mode, it
 * either copies rows from the last created table into a new table or publishes a view over that
 * table, stamped with the new timestamp. Only the table path can cap the rows. When the copied row
 * count reaches that cap, the path marks the preview context as a sample. Pipeline,
 * PreviewContext, WarehouseOperationContext and MaterializationMode come from the
 * FinalizePreviewJob base class.
 */
namespace ObmeDor.Core.DomainModel.Preview
{
  using System;

  using Autofac.AttributeExtensions;

  using Serilog;

  using ObmeDor.Core.DomainModel.Pipelines;
  using ObmeDor.Core.DomainModel.Pipelines.Results;
  using ObmeDor.Core.Relational;
  using ObmeDor.Core.Warehouse;
  using ObmeDor.SqlGraph;

  using IPipeline = ObmeDor.Core.DomainModel.Pipelines.IPipeline;

  internal class FinalizeChangedPreviewJob : FinalizePreviewJob
  {

    private readonly IPreviewSettingsProvider _previewSettingsProvider;

    /// <summary>
    /// Holds the preview timestamp that the finalized rows or view are stamped with;
    /// CreateFinalizedPreview reads it once per call.
    /// </summary>
    private readonly IHasPreviewTimeStamp _previewTimeStamp;

    private readonly INewTimestampsQueryBuilder _newTimestampsQueryBuilder;

    private readonly IWarehouseSchemaBuilder _warehouseSchemaBuilder;

    /// <summary>
    /// When true, MaterializePreview applies no row cap, so the preview is never marked as a
    /// sample.
    /// </summary>
    private readonly bool _useProcessedDataIfAvailable;

    public FinalizeChangedPreviewJob(
      IPipeline pipeline,
      IPreviewContext previewContext,
      IWarehouseOperationContext warehouseOperationContext,
      IPreviewSettingsProvider previewSettingsProvider,
      IHasPreviewTimeStamp previewTimeStamp,
      INewTimestampsQueryBuilder newTimestampsQueryBuilder,
      IPreviewTableIdGenerator previewTableIdGenerator,
      IWarehouseSchemaBuilder warehouseSchemaBuilder,
      bool useProcessedDataIfAvailable)
      : base(pipeline, previewContext, warehouseOperationContext, previewTableIdGenerator)
    {
      _previewSettingsProvider = previewSettingsProvider;
      _previewTimeStamp = previewTimeStamp;
      _newTimestampsQueryBuilder = newTimestampsQueryBuilder;
      _warehouseSchemaBuilder = warehouseSchemaBuilder;
      _useProcessedDataIfAvailable = useProcessedDataIfAvailable;
    }

    public override bool NeedsSteps => true;

    protected override PreviewSource PreviewSource => PreviewSource.Preview;

    protected override void CreateFinalizedPreview(
      IPreviewTableId previewWarehouseTableId,
      ILogger logger,
      System.Threading.CancellationToken cancellationToken)
    {
      // Both branches below use this one schema, which the warehouse schema builder builds from
      // the pipeline schema's column list alone.
      var previewWarehouseTableSchema = this.CreatePreviewWarehouseTableSchema(this.Pipeline.Schema);
      // The timestamp holder returns a general value, and the explicit cast turns it into the
      // WarehouseTimeStamp type that both query builders take.
      var warehouseTimeStamp = (WarehouseTimeStamp)this._previewTimeStamp.Get();
      // Table mode materializes a real table, while View and TrackChanges modes only publish a
      // view over the last created table. Any other mode throws.
      switch (this.MaterializationMode)
      {
        case WarehouseMaterializationMode.Table:
          this.MaterializePreview(previewWarehouseTableId, previewWarehouseTableSchema, warehouseTimeStamp, logger, cancellationToken);
          return;
        case WarehouseMaterializationMode.View:
        case WarehouseMaterializationMode.TrackChanges:
          this.PublishPreview(previewWarehouseTableId, previewWarehouseTableSchema, warehouseTimeStamp, logger, cancellationToken);
          return;
        default:
          // The property name is passed as the parameter name, so the exception points at the
          // unsupported mode.
          throw new ArgumentOutOfRangeException("MaterializationMode");
      }
    }

    private void PublishPreview(
      IPreviewTableId previewWarehouseTableId,
      WarehouseTableSchema warehouseTableSchema,
      WarehouseTimeStamp timestamp,
      ILogger logger,
      System.Threading.CancellationToken cancellationToken)
    {
      // The view reads from PreviewContext.LastCreatedTableId. It sets no Top, so this path never
      // marks the preview as a sample.
      var query = this._newTimestampsQueryBuilder.BuildQueryForViewWithNewTimestamps(
        this.PreviewContext.LastCreatedTableId,
        warehouseTableSchema,
        timestamp);

      this.WarehouseOperationContext.CommandExecutor.CreateViewForPreview(
        previewWarehouseTableId,
        query,
        logger,
        cancellationToken);
    }

    private void MaterializePreview(
      IPreviewTableId previewWarehouseTableId,
      WarehouseTableSchema warehouseTableSchema,
      WarehouseTimeStamp timestamp,
      ILogger logger,
      System.Threading.CancellationToken cancellationToken)
    {
      // The query reads from the same LastCreatedTableId as the view path but is built for copying
      // rows into a new table.
      var query = this._newTimestampsQueryBuilder.BuildQueryForMaterializeWithNewTimestamps(
        this.PreviewContext.LastCreatedTableId,
        warehouseTableSchema,
        timestamp);

      // Null means no limit. Otherwise the pipeline preview settings turn the context's
      // PreviewSize into a row count.
      var top = this._useProcessedDataIfAvailable
        ? null
        : this._previewSettingsProvider.Pipeline.NumberOfRowsToUseFor(this.PreviewContext.PreviewSize);
      query.Top = top;

      // The executor returns how many rows it actually wrote, and that count decides the sample
      // flag below.
      var actualRowsCount = this.WarehouseOperationContext.CommandExecutor.MaterializeTable(
        previewWarehouseTableId,
        query,
        warehouseTableSchema,
        logger,
        cancellationToken);

      // Reaching the cap means more rows may exist upstream. For example, a cap of 1000 with 1000
      // rows written marks a sample, but 999 does not. A null cap never marks one.
      if (top != null && actualRowsCount >= top.GetValueOrDefault())
      {
        this.PreviewContext.MarkAsSample();
      }
    }

    private WarehouseTableSchema CreatePreviewWarehouseTableSchema(IPipelineTableSchema inputSchema)
    {
      return this._warehouseSchemaBuilder.BuildForWarehousePreview(inputSchema.Columns);
    }

  }
}
