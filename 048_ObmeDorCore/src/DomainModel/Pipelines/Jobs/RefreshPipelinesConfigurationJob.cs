/*
 * Runs a set of single-pipeline refresh jobs in parallel and reports which pipelines they changed.
 * Before the children run, the change-detecting provider snapshots the original state, and
 * ModifiedPipelines is read from that provider afterwards. Each child definition receives its own
 * job, the full list of refresh jobs, and the data-source constraints computed for its pipeline.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public class RefreshPipelinesConfigurationJob : ParallelAggregateJob, IModifiedPipelinesProvider
{
    private readonly IChangeDetectingModifiedPipelinesProvider _changeDetectingModifiedPipelinesProvider;
    private readonly IDataSourceConstraintGenerator _dataSourceConstraintGenerator;

    public RefreshPipelinesConfigurationJob(IReadOnlyList<RefreshPipelineConfigurationJob> refreshPipelineConfigurationJobs,
        IChangeDetectingModifiedPipelinesProvider changeDetectingModifiedPipelinesProvider,
        IDataSourceConstraintGenerator dataSourceConstraintGenerator, DegreeOfParallelismSetting degreeOfParallelismSetting) : base(degreeOfParallelismSetting)
    {
        _changeDetectingModifiedPipelinesProvider = changeDetectingModifiedPipelinesProvider;
        _dataSourceConstraintGenerator = dataSourceConstraintGenerator;
        RefreshPipelineConfigurationJobs = refreshPipelineConfigurationJobs;
    }

    public IReadOnlyList<RefreshPipelineConfigurationJob> RefreshPipelineConfigurationJobs { get; }

    public override JobErrorBehavior ErrorBehavior =>
        JobErrorBehavior.Fail;

    protected override IEnumerable<IParallelJobDefinition> Children
    {
        get
        {
            // Constraints are computed across all pipelines at once, then looked up per child by
            // its pipeline. The getter does no caching, so this work is repeated on every read of
            // Children.
            var dataSourceConstraints = _dataSourceConstraintGenerator.GetConstraints(RefreshPipelineConfigurationJobs.Select(j => j.Pipeline));
            return RefreshPipelineConfigurationJobs
                .Select(j => new ParallelRefreshPipelineConfigurationJobDefinition(j, RefreshPipelineConfigurationJobs,
                    dataSourceConstraints[j.Pipeline].ToList()));
        }
    }

    protected override Task PerformActionAsync(Serilog.ILogger logger, CancellationToken cancellationToken)
    {
        // The snapshot is taken before base.PerformActionAsync, so the baseline reflects the state
        // from before any child refresh runs.
        _changeDetectingModifiedPipelinesProvider.SnapshotOriginalState();
        return base.PerformActionAsync(logger, cancellationToken);
    }

    public IEnumerable<IPipeline> ModifiedPipelines => _changeDetectingModifiedPipelinesProvider.ModifiedPipelines;
}
