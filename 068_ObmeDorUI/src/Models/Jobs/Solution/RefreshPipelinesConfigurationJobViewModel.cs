/*
 * Shows the refresh of all pipeline configurations, behind a dependency-cycle check, as a parallel
 * aggregate. The children are one RefreshPipelineConfigurationJobViewModel per pipeline job, each
 * given the same time formatter. The node's own messages report a cycle when the detection job
 * found one, and the cycle text lists the pipelines on that cycle.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.UI.Models.Jobs.ModelCreation;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Solution;

public class RefreshPipelinesConfigurationJobViewModel
  : ParallelAggregateJobViewModel
{
  private DependencyCycleCheckingRefreshPipelinesConfigurationJob
    _refreshPipelinesConfigurationJob;

  private readonly ITimeFormatter _timeFormatter;

  public RefreshPipelinesConfigurationJobViewModel(DependencyCycleCheckingRefreshPipelinesConfigurationJob job, ITimeFormatter timeFormatter)
    : base(job, timeFormatter)
  {
    _refreshPipelinesConfigurationJob = job;
    _timeFormatter = timeFormatter;
  }

  public override string Id =>
    GetType() + "";

  public override System.Enum Code =>
    InitializeModelJobCode.RefreshPipelinesConfiguration;

  /// <summary>
  /// The Select is deferred, so each enumeration rebuilds the children from the job's current list
  /// of per-pipeline jobs.
  /// </summary>
  protected override IEnumerable<IJobViewModelTreeNode> UnorderedChildJobs =>
    _refreshPipelinesConfigurationJob.PipelinesConfigurationJob.RefreshPipelineConfigurationJobs
      .Select(pipelineJob =>
        new RefreshPipelineConfigurationJobViewModel(
          pipelineJob,
          _timeFormatter));

  public override IEnumerable<IJobMessageViewModelTreeNode> Messages
  {
    get
    {
      // DependencyCycle is read only inside this branch, and without a cycle the iterator yields
      // nothing.
      if (_refreshPipelinesConfigurationJob.DependencyCycleDetectionJob.HasDependencyCycles)
      {
        yield return new
          JobMessageViewModel(
            Id + "DependencyCycleError",
            new JobMessage(
              JobMessageType.Error,
              RefreshSchemaText.Refresh_Failed_CyclicDependency
                .FormatWith(GetDependencyCycleNodeNames(
                  _refreshPipelinesConfigurationJob
                    .DependencyCycleDetectionJob))));
      }
    }
  }

  /// <summary>
  /// Each node's display name is wrapped with Identifier_Quotes and the results are joined with
  /// Identifier_Delimiter. Nodes A, B and C therefore become quoted A, delimiter, quoted B,
  /// delimiter, quoted C.
  /// </summary>
  private static string GetDependencyCycleNodeNames(
    DependencyCycleDetectionJob<IPipeline> dependencyCycleDetectionJob) =>
    dependencyCycleDetectionJob
      .DependencyCycle.Nodes
      .Select(p => ValidationCodeText.Identifier_Quotes.FormatWith(p.Name.Display))
      .Join(ValidationCodeText.Identifier_Delimiter);
}
