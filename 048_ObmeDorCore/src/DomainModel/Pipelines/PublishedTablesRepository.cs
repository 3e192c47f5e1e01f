/*
 * Two adapters give per-pipeline views of the shared published staging tables store, turning each
 * data supplier id into a PipelineDataSupplierId with the owning pipeline's id before delegating.
 * One adapter targets the preview staging table slots and keeps no migration-warnings flag: its
 * two marking methods do nothing and clearing resets only the migration time. The other targets
 * the regular staging table slots and also keeps the warnings flag in step with the migration
 * outcome, so callers mark each migration and clear both values together.
 */
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines;

public class PipelinePublishedPreviewStagingTableRepository : IPipelinePublishedStagingTableRepository
{
    /// <summary>
    /// Fixed at construction, so every call on this instance is scoped to this pipeline.
    /// </summary>
    private readonly IPipeline _pipeline;
    private readonly IPublishedStagingTablesRepository _tablesRepository;

    public PipelinePublishedPreviewStagingTableRepository(IPipeline pipeline, IPublishedStagingTablesRepository tablesRepository)
    {
        _pipeline = pipeline;
        _tablesRepository = tablesRepository;
    }

    public NamedTableId RetrievePublishedTableId(DataSupplierId dataSupplierId, CancellationToken cancellationToken)
    {
        return _tablesRepository.RetrievePublishedPreviewStagingTableId(new PipelineDataSupplierId(_pipeline.Id, dataSupplierId), cancellationToken);
    }

    public void SetPublishedTableId(DataSupplierId dataSupplierId, ITableId tableId)
    {
        _tablesRepository.SetPublishedPreviewStagingTableId(new PipelineDataSupplierId(_pipeline.Id, dataSupplierId), tableId);
    }

    /// <summary>
    /// Reads the preview table's last migration time; the result is a Maybe, so callers must handle
    /// the case with no value.
    /// </summary>
    public Maybe<WarehouseTimeStamp> RetrieveStagingTableLastModifiedTime(DataSupplierId dataSupplierId, CancellationToken cancellationToken)
    {
        return _tablesRepository.RetrievePreviewStagingTableLastMigrationTime(new PipelineDataSupplierId(_pipeline.Id, dataSupplierId), cancellationToken);
    }

    public void UpdateStagingTableLastMigrationTime(DataSupplierId dataSupplierId)
    {
        _tablesRepository.UpdatePreviewStagingTableLastMigrationTime(new PipelineDataSupplierId(_pipeline.Id, dataSupplierId));
    }

    /// <summary>
    /// No-op, as preview staging tracks no warnings state.
    /// </summary>
    public void MarkStagingAsMigratedSuccessfully(DataSupplierId dataSupplierId)
    {
    }

    public void MarkStagingAsMigratedWithWarnings(DataSupplierId dataSupplierId)
    {
    }

    /// <summary>
    /// Only the migration time is cleared, since no warnings flag is kept for preview tables.
    /// </summary>
    public void ClearStagingTableLastMigrationInfo(DataSupplierId dataSupplierId)
    {
        _tablesRepository.ClearPreviewStagingTableLastMigrationTime(new PipelineDataSupplierId(_pipeline.Id, dataSupplierId));
    }
}

public class PipelinePublishedStagingTableRepository : IPipelinePublishedStagingTableRepository
{
    private readonly IPipeline _pipeline;
    private readonly IPublishedStagingTablesRepository _tablesRepository;

    public PipelinePublishedStagingTableRepository(IPipeline pipeline, IPublishedStagingTablesRepository tablesRepository)
    {
        _pipeline = pipeline;
        _tablesRepository = tablesRepository;
    }

    public NamedTableId RetrievePublishedTableId(DataSupplierId dataSupplierId, CancellationToken cancellationToken)
    {
        return _tablesRepository.RetrievePublishedStagingTableId(new PipelineDataSupplierId(_pipeline.Id, dataSupplierId), cancellationToken);
    }

    public void SetPublishedTableId(DataSupplierId dataSupplierId, ITableId tableId)
    {
        _tablesRepository.SetPublishedStagingTableId(new PipelineDataSupplierId(_pipeline.Id, dataSupplierId), tableId);
    }

    public Maybe<WarehouseTimeStamp> RetrieveStagingTableLastModifiedTime(DataSupplierId dataSupplierId,
                                                                          CancellationToken cancellationToken)
    {
        return _tablesRepository.RetrieveStagingTableLastMigrationTime(
            new PipelineDataSupplierId(_pipeline.Id, dataSupplierId),
            cancellationToken);
    }

    public void UpdateStagingTableLastMigrationTime(DataSupplierId dataSupplierId)
    {
        PipelineDataSupplierId pipelineDataSupplierId = new PipelineDataSupplierId(_pipeline.Id, dataSupplierId);
        _tablesRepository.UpdateStagingTableLastMigrationTime(pipelineDataSupplierId);
    }

    /// <summary>
    /// A clean migration clears any warnings flag left by an earlier run rather than setting a
    /// separate success flag.
    /// </summary>
    public void MarkStagingAsMigratedSuccessfully(DataSupplierId dataSupplierId)
    {
        PipelineDataSupplierId pipelineDataSupplierId = new PipelineDataSupplierId(_pipeline.Id, dataSupplierId);
        _tablesRepository.ClearStagingTableMigratedWithWarnings(pipelineDataSupplierId);
    }

    /// <summary>
    /// Sets the flag that a later successful-migration call clears.
    /// </summary>
    public void MarkStagingAsMigratedWithWarnings(DataSupplierId dataSupplierId)
    {
        PipelineDataSupplierId pipelineDataSupplierId = new PipelineDataSupplierId(_pipeline.Id, dataSupplierId);
        _tablesRepository.SetStagingTableMigratedWithWarnings(pipelineDataSupplierId);
    }

    public void ClearStagingTableLastMigrationInfo(DataSupplierId dataSupplierId)
    {
        PipelineDataSupplierId pipelineDataSupplierId = new PipelineDataSupplierId(_pipeline.Id, dataSupplierId);

        // Clears both the time and the warnings flag, so no stale migration info remains for this
        // pipeline and data supplier.
        _tablesRepository.ClearStagingTableLastMigrationTime(pipelineDataSupplierId);
        _tablesRepository.ClearStagingTableMigratedWithWarnings(pipelineDataSupplierId);
    }
}
