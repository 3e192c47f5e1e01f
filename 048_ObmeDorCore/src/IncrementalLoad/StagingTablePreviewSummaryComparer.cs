/*
 * Decides whether a staging table's stored preview summary still matches the loader's current
 * setting summary by loading the stored row and comparing it as JSON. The public method only
 * unpacks the preview definition and hands its table id and setting summary to the private check.
 */
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.IncrementalLoad;

[UsedImplicitly]
[SingleInstance(As = new[] { typeof(IStagingTablePreviewSummaryComparer) })]
public class StagingTablePreviewSummaryComparer : IStagingTablePreviewSummaryComparer
{
    private readonly IPreviewTablesRepositoryFactory _previewTablesRepositoryFactory;

    public StagingTablePreviewSummaryComparer(IPreviewTablesRepositoryFactory previewTablesRepositoryFactory)
    {
        _previewTablesRepositoryFactory = previewTablesRepositoryFactory;
    }

    public bool SummariesEqual(IStagingTablePreviewDefinition previewDefinition, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
        return IsStagingTableMaterializationSettingSummaryCurrent(previewDefinition.StagingTableId, previewDefinition.StagingTableSettingSummary, commandExecutor, cancellationToken);
    }

    private bool IsStagingTableMaterializationSettingSummaryCurrent(ISourceMaterializedTableId stagingTableId, IStagingTableMaterializationSettingSummary loaderSettingSummary, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
        // A repository is created on each call from the caller's executor, so the lookup runs
        // through that executor and nothing is cached between calls.
        var summary = _previewTablesRepositoryFactory.Create(commandExecutor).GetSummary(stagingTableId, cancellationToken);

        // A match counts as current only when no preview size is recorded. A missing row,
        // differing JSON or a set preview size all give false.
        if (summary != null && JsonComparer.JsonEqual(summary.Summary, loaderSettingSummary.PelvazoToCleanJson()))
        {
            return summary.PreviewSize == null;
        }

        return false;
    }
}
