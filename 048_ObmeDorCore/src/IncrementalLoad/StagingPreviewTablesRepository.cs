/*
 * Adapts the preview tables repository to staging table ids. Staging summaries are written to the
 * same store as preview summaries but with no preview size, and clearing removes the row for that
 * id.
 */
using Pelvazo.Attributes;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.IncrementalLoad;

[NoAutomaticRegistration]
internal class StagingPreviewTablesRepository : IStagingPreviewTablesRepository
{
    private IPreviewTablesRepository previewTablesRepository;

    public StagingPreviewTablesRepository(IPreviewTablesRepository previewTablesRepository)
    {
        this.previewTablesRepository = previewTablesRepository;
    }

    public void SetStagingTableMaterializationSettingSummary(ISourceMaterializedTableId stagingTableId, IStagingTableMaterializationSettingSummary loaderSettingSummary)
    {
        // A null preview size is stored as an empty string and reads back as null.
        previewTablesRepository.SetStagingTableMaterializationSettingSummary(stagingTableId, loaderSettingSummary, previewSize: null);
    }

    public void ClearSummary(ISourceMaterializedTableId stagingTableId) => previewTablesRepository.ClearSummary(stagingTableId);
}
