/*
 * Finalizes a preview for a pipeline whose steps do not run, reusing the data already in
 * PreviewContext.WarehouseTableId. It selects from that table and publishes the select as the
 * preview view. Only View mode can cap the select's rows and possibly mark the preview context as
 * a sample. Table and TrackChanges publish the full select, and other modes throw.
 */
namespace ObmeDor.Core.DomainModel.Preview
{
  using System;

  using ObmeDor.Core.DomainModel.Pipelines;

  using ITableId = ObmeDor.SqlGraph.ITableId;

  using IPipeline = ObmeDor.Core.DomainModel.Pipelines.IPipeline;

  internal class FinalizeUnchangedPreviewJob : FinalizePreviewJob
  {

    private readonly IPreviewSettingsProvider _previewSettingsProvider;

    /// <summary>
    /// When true, View mode adds no row cap and never marks a sample.
    /// </summary>
    private readonly bool _useProcessedDataIfAvailable;

    public FinalizeUnchangedPreviewJob(
      IPipeline pipeline,
      Pipelines.Results.IPreviewContext previewContext,
      IWarehouseOperationContext warehouseOperationContext,
      IPreviewSettingsProvider previewSettingsProvider,
      Relational.IPreviewTableIdGenerator previewTableIdGenerator,
      bool useProcessedDataIfAvailable)
      : base(pipeline, previewContext, warehouseOperationContext, previewTableIdGenerator)
    {
      this._previewSettingsProvider = previewSettingsProvider;
      _useProcessedDataIfAvailable = useProcessedDataIfAvailable;
    }

    public override bool NeedsSteps => false;

    protected override PreviewSource PreviewSource => PreviewSource.Processed;

    protected override void CreateFinalizedPreview(
      SqlGraph.IPreviewTableId previewWarehouseTableId,
      Serilog.ILogger logger,
      System.Threading.CancellationToken cancellationToken)
    {
      // The select reads the existing warehouse table directly; the cast treats the context's
      // table id as a plain ITableId.
      var qSelect = new SqlGraph.QSelect((ITableId)this.PreviewContext.WarehouseTableId);
      switch (this.MaterializationMode)
      {
        case WarehouseMaterializationMode.View:
          {
            int? top = this._useProcessedDataIfAvailable
              ? null
              : this._previewSettingsProvider.Pipeline.NumberOfRowsToUseFor(this.PreviewContext.PreviewSize);
            qSelect.Top = top;

            // An unknown row count (null) counts as a sample. For example, with a cap of 500, a
            // table of 500 rows is a sample and one of 499 is not.
            if (top != null)
            {
              long? num = this.WarehouseOperationContext.CommandExecutor.GetTableRowCount(this.PreviewContext.WarehouseTableId, cancellationToken);
              if (num == null || num.GetValueOrDefault() >= (long)top.GetValueOrDefault())
              {
                this.PreviewContext.MarkAsSample();
              }
            }

            break;
          }
        case WarehouseMaterializationMode.Table:
        case WarehouseMaterializationMode.TrackChanges:
          // These modes leave the select uncapped and skip the row count query.
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      // Every accepted mode ends here, so the preview is always a view over the existing table.
      this.WarehouseOperationContext.CommandExecutor.CreateViewForPreview(
        previewWarehouseTableId,
        qSelect,
        logger,
        cancellationToken);
    }

  }
}
