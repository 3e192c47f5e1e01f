
/*
 * Exposes the published staging and preview staging table repositories, each wrapped so it is
 * scoped to one data supplier id. Both wrappers are built once, in the constructor.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class TableRepository : ITableRepository
{
    public TableRepository(PipelinePublishedStagingTableRepository stagingTableRepository,
        PipelinePublishedPreviewStagingTableRepository previewStagingTableRepository, DataSupplierId dataSupplierId)
    {
        // Both wrappers get the same data supplier id, so the staging and preview views cover the
        // same supplier.
        StagingTableRepository = new DataSupplierPipelinePublishedStagingTableRepository(stagingTableRepository, dataSupplierId);
        PreviewStagingTableRepository = new DataSupplierPipelinePublishedStagingTableRepository(previewStagingTableRepository, dataSupplierId);

    }

    public IDataSupplierPipelinePublishedStagingTableRepository StagingTableRepository { get; }
    public IDataSupplierPipelinePublishedStagingTableRepository PreviewStagingTableRepository { get; }
}
