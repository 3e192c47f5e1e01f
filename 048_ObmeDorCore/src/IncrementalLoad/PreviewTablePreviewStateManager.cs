/*
 * Records and clears the staging-table setting summary stored for a source preview table.
 * MarkAsFresh writes the definition's summary together with the row count that the preview
 * settings choose for the context's preview size. MarkAsStale removes the stored summary for that
 * table. The repository is built here from the executor rather than injected.
 */
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad;

internal class PreviewTablePreviewStateManager : IPreviewTablePreviewStateManager
{
    private IPreviewContext previewContext;
    private readonly IPreviewTablesRepository _repository;

    public PreviewTablePreviewStateManager(IWarehouseCommandExecutor executor, IPreviewContext previewContext)
    {
        this.previewContext = previewContext;
        // Each instance has its own repository bound to the executor it was given.
        _repository = new PreviewTablesRepository(executor);
    }

    public void MarkAsStale(IStagingTablePreviewDefinition previewDefinition) => ClearSummary(previewDefinition);

    public void MarkAsFresh(IStagingTablePreviewDefinition previewDefinition, PreviewSettings previewSettings)
        => SetStagingTableMaterializationSettingSummary(previewDefinition, previewSettings);

    /// <summary>
    /// Both calls key on SourcePreviewTableId, so a later MarkAsFresh overwrites the summary that
    /// an earlier call wrote, and MarkAsStale deletes it.
    /// </summary>
    private void SetStagingTableMaterializationSettingSummary(IStagingTablePreviewDefinition previewDefinition, PreviewSettings previewSettings) 
        => _repository.SetStagingTableMaterializationSettingSummary(
            previewDefinition.SourcePreviewTableId, 
            previewDefinition.StagingTableSettingSummary, 
            previewSettings.NumberOfRowsToUseFor(previewContext.PreviewSize));
    
    private void ClearSummary(IStagingTablePreviewDefinition previewDefinition) 
        => _repository.ClearSummary(previewDefinition.SourcePreviewTableId);
}
