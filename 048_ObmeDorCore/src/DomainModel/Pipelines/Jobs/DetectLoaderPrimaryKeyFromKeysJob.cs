using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using static ObmeDor.Core.Jobs.JobErrorBehavior;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

/// <summary>
/// Picks a primary key from the key statistics of the current key and the additional keys, without
/// reading any data.
/// </summary>
public class DetectLoaderPrimaryKeyFromKeysJob : PipelineJob
{
    private readonly ICopyLoaderKeysToPipelineKeysUpdater copyLoaderKeysToPipelineKeysUpdater;
    private readonly IPipeline _pipeline;

    public DetectLoaderPrimaryKeyFromKeysJob(IPipeline pipeline, ICopyLoaderKeysToPipelineKeysUpdater copyLoaderKeysToPipelineKeysUpdater)
        : base(pipeline)
    {
        this.copyLoaderKeysToPipelineKeysUpdater = copyLoaderKeysToPipelineKeysUpdater;
        _pipeline = pipeline;
    }
        
    public override JobErrorBehavior ErrorBehavior => Fail;

    protected override Task PerformActionForPipeline(ILogger logger, CancellationToken cancellationToken)
    {
        var loader = _pipeline.Loader;
        var oldPrimaryKeyReference = loader.PrimaryKeyColumnReference;
        // The current primary key is placed first, so it is kept when no other candidate has a
        // higher distinct count.
        var keyCandidates = oldPrimaryKeyReference.ToEnumerable().Concat(loader.AdditionalKeyReferences).ToList();
        // The candidate with the highest distinct count wins; a null count sorts last under the
        // default comparer. Example: counts 10, null and 250 pick the 250 column. First() needs at
        // least one candidate, and the current key always supplies one.
        var newPrimaryKeyColumn = keyCandidates.OrderByDescending(key => loader.DataInfo[key.ColumnId]?.DistinctCount).First();

        // Every candidate except the winner becomes an additional key, so the old primary key is
        // kept as an additional key whenever it loses.
        var remainingKeys = keyCandidates.Where(k => k.ColumnId != newPrimaryKeyColumn.ColumnId);
        loader.SetKeys(newPrimaryKeyColumn, remainingKeys);
            
        // This runs after SetKeys, so the pipeline keys are copied from the loader's new key set.
        ClearAdditionalKeysOnOldDummyPrimaryKey(_pipeline, oldPrimaryKeyReference.ColumnId);

        return Task.CompletedTask;
    }

    /// <summary>
    /// Basically we don't have the key properly computed since the upstream pipelines didn't have the right key data info yet.
    /// It follows that the strong key candidates are also wrong.
    /// So we just remove the wrong keys and start the full process again on the new primary key.
    /// </summary>
    private void ClearAdditionalKeysOnOldDummyPrimaryKey(IPipeline pipeline, ColumnId oldPrimaryKeyId)
    {
        // The additional keys stored on the old primary key are cleared before the pipeline keys
        // are copied again.
        pipeline.Analytics[oldPrimaryKeyId].AttributeAnalytics.ClearAdditionalKeyColumns();
        copyLoaderKeysToPipelineKeysUpdater.UpdatePipelineKeys(pipeline);
    }
}
