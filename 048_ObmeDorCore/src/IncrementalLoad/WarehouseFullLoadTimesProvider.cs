/*
 * Collects the latest warehouse full-load times through the created-time dependency traversal in
 * CreatedTimeDependencyTimestampsProviderBase, which receives the incremental-merge judge and
 * dependency provider. For each visited pipeline, the first callback checks for the
 * Pelvazo_CreatedTime column. If the column exists, the callback reads the last full-load process
 * time of the pipeline's warehouse table from the migration history repository. How the callbacks'
 * boolean flags steer the walk is decided by the base class.
 */
using System.Collections.Generic;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.IncrementalLoad
{
  // Returns only the last full load times, ignoring all incremental loads.
  public class WarehouseFullLoadTimesProvider : CreatedTimeDependencyTimestampsProviderBase<WarehouseTimeStamp>
  {
    public WarehouseFullLoadTimesProvider(IWarehouseTableMigrationHistoryRepository warehouseTableMigrationHistoryRepository, ICreatedTimeDependenciesProvider createdTimeDependenciesProvider, IPipelinePerformsWarehouseIncrementalMergeJudge warehouseIncrementalMergeJudge)
      : base(warehouseIncrementalMergeJudge, createdTimeDependenciesProvider)
    {
      _warehouseTableMigrationHistoryRepository = warehouseTableMigrationHistoryRepository;
    }

    /// <summary>
    /// The second callback returns an empty sequence and true. It adds no timestamps of its own,
    /// whatever role the base class gives it.
    /// </summary>
    public IEnumerable<WarehouseTimeStamp> GetLastFullLoadTimes(IPipeline pipeline, CancellationToken cancellationToken)
    {
      return TraverseCreatedTimeDependencies(pipeline,
                                             p =>
                                             {
                                               // A pipeline lacking the Pelvazo_CreatedTime column
                                               // contributes nothing, and the false result is
                                               // passed to the traversal base class.
                                               return p.Schema.GetColumnByName(new DatabaseName("Pelvazo_CreatedTime")) != null
                                                        ? (LastWarehouseFullLoad(p, cancellationToken), true)
                                                        : (Maybe.None<WarehouseTimeStamp>(), false);
                                             },
                                             _ => ((IEnumerable<WarehouseTimeStamp>)new WarehouseTimeStamp[] { }, true));
    }

    /// <summary>
    /// Returns a Maybe, so the repository can report that there is no full-load time without
    /// supplying a default value.
    /// </summary>
    private Maybe<WarehouseTimeStamp> LastWarehouseFullLoad(IPipeline pipeline, CancellationToken cancellationToken)
    {
      return _warehouseTableMigrationHistoryRepository.RetrieveLastFullLoadProcessTime(pipeline.WarehouseTableId, cancellationToken);
    }

    private readonly IWarehouseTableMigrationHistoryRepository _warehouseTableMigrationHistoryRepository;
  }
}
