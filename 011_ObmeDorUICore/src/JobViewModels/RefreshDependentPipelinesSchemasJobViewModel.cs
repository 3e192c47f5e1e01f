/*
 * View model node for one pass of refreshing dependent pipeline schemas, built over a job that
 * also checks for dependency cycles. Its children are one node per refresh group, and each child
 * gets this node's Id as its parent id plus the same formatter and messages provider. When cycle
 * detection reports a cycle, the node shows a single error message naming the pipelines in that
 * cycle.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using Pelvazo.Text;
using Pelvazo.Time.Formatting.TimeFormatter;
using static ObmeDor.Core.DomainModel.Validation.ValidationCodeText;

namespace ObmeDor.UICore.JobViewModels;

public class RefreshDependentPipelinesSchemasJobViewModel : ParallelAggregateJobViewModel
{
    private readonly DependencyCycleCheckingRefreshDependencyPipelineSchemasJob job;
    private readonly int passNumber;
    private readonly ITimeFormatter _timeFormatter;
    private readonly IValidatingRefreshPipelineInputSchemaMessagesProvider _refreshMessagesProvider;

    /// <summary>
    /// 068's callers pass the job, formatter and pass number; the messages provider (for the children's
    /// input-schema validation messages) is given where a caller has one.
    /// </summary>
    public RefreshDependentPipelinesSchemasJobViewModel(DependencyCycleCheckingRefreshDependencyPipelineSchemasJob job,
        ITimeFormatter timeFormatter, int passNumber,
        IValidatingRefreshPipelineInputSchemaMessagesProvider refreshMessagesProvider = null)
        : base(job, timeFormatter)
    {
        this.job = job;
        this.passNumber = passNumber;
        _timeFormatter = timeFormatter;
        _refreshMessagesProvider = refreshMessagesProvider;
    }

    public override Enum Code => CoreJobCode.RefreshDependentPipelinesSchemas;

    /// <summary>
    /// The pass number keeps ids apart across passes: pass 2 yields the full type name followed by
    /// 2.
    /// </summary>
    public override string Id => GetType().ToString() + passNumber;

    protected override IEnumerable<IJobViewModelTreeNode> UnorderedChildJobs
    {
        get
        {
            // Before the refresh job exists there are no children. The Select is lazy, so each
            // enumeration creates new child view model objects.
            if (job.RefreshDependentPipelineSchemasJob != null)
            {
                return job.RefreshDependentPipelineSchemasJob.RefreshDependentPipelineSchemasJobGroups
                    .Select(g => new RefreshDependentPipelineSchemasJobViewModel(g, _timeFormatter, Id, _refreshMessagesProvider));
            }

            return Enumerable.Empty<IJobViewModelTreeNode>();
        }
    }

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // The message appears only when the detection job exists and reports cycles, and there
            // is at most one message.
            if (job.DependencyCycleDetectionJob != null && job.DependencyCycleDetectionJob.HasDependencyCycles)
            {
                // The fixed suffix gives the cycle error a stable id under this pass node's Id.
                yield return new JobMessageViewModel(Id + "DependencyCycleError", new JobMessage(JobMessageType.Error, RefreshSchemaText.Refresh_Failed_CyclicDependency.FormatWith(GetDependencyCycleNodeNames(job.DependencyCycleDetectionJob))));
            }
        }
    }

    private static string GetDependencyCycleNodeNames(DependencyCycleDetectionJob<PipelineWithDependents> dependencyCycleDetectionJob)
    {
        // Each cycle node's pipeline display name is wrapped by the Identifier_Quotes format, and
        // the results are joined with Identifier_Delimiter; for a cycle of pipelines A and B, the
        // text is quoted A, the delimiter, then quoted B.
        return dependencyCycleDetectionJob.DependencyCycle.Nodes.Select(n => Identifier_Quotes.FormatWith(n.Pipeline.Name.Display)).Join(Identifier_Delimiter);
    }
}
