/*
 * Records a staging table's materialization summary in the source load repository once
 * materialization has finished. Nothing is written before it starts.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public class DateSettingsTimestampRepositoryMaterializationUpdater : IDateSettingsTimestampRepositoryMaterializationUpdater
{
    private readonly ISourceLoadRepository sourceLoadRepository;

    public DateSettingsTimestampRepositoryMaterializationUpdater(ISourceLoadRepository sourceLoadRepository)
    {
        this.sourceLoadRepository = sourceLoadRepository;
    }

    /// <summary>
    /// Does nothing; only the post-materialization step writes to the repository.
    /// </summary>
    public void UpdateTimestampPreMaterialization(IStagingTableMaterializationDefinition stagingTableMaterializationDefinition)
    {
    }

    /// <summary>
    /// Stores the staging table id, its setting summary and the given process timestamp together as
    /// one materialization summary entry.
    /// </summary>
    public void UpdateTimestampPostMaterialization(IStagingTableMaterializationDefinition stagingTableMaterializationDefinition, ProcessTimeStamp processTimestamp)
    {
        sourceLoadRepository.SetMaterializationSummary(stagingTableMaterializationDefinition.StagingTableId,
                                                       stagingTableMaterializationDefinition.StagingTableSettingSummary,
                                                       processTimestamp);
    }
}
