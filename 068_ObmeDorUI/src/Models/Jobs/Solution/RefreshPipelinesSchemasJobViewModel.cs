/*
 * Shows the refresh of all pipeline schemas, behind a dependency-cycle check, as a parallel
 * aggregate. The constructor builds one messages provider that every child
 * RefreshPipelineSchemasJobViewModel shares. Each child stands for one job group and uses that
 * provider for its messages. The node's own messages carry a single error when the detection job
 * reports a dependency cycle, naming the pipelines on it.
 */
using ObmeDor.UICore;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Solution;

public class RefreshPipelinesSchemasJobViewModel
  : ParallelAggregateJobViewModel
{
  private DependencyCycleCheckingRefreshPipelinesSchemasJob
    _dependencyCycleCheckingRefreshPipelinesSchemasJob;

  private readonly ITimeFormatter _timeFormatter;
  private readonly IValidatingRefreshPipelineInputSchemaMessagesProvider
    _refreshPipelineInputSchemaMessagesProvider;

  public RefreshPipelinesSchemasJobViewModel(DependencyCycleCheckingRefreshPipelinesSchemasJob job, ITimeFormatter timeFormatter)
    : base(job, timeFormatter)
  {
    _dependencyCycleCheckingRefreshPipelinesSchemasJob = job;
    _timeFormatter = timeFormatter;
    // Built once per view model, so every group child created below receives the same instance.
    _refreshPipelineInputSchemaMessagesProvider = new ValidatingRefreshPipelineInputSchemaMessagesProvider(new ValidationMessageProvider());
  }

  public override System.Enum Code => CommonJobCode.RefreshPipelinesSchemas;

  public override string Id => GetType() + "";

  /// <summary>
  /// The Select is deferred, so the children are rebuilt on each enumeration from the current job
  /// groups, and no groups means no children.
  /// </summary>
  protected override IEnumerable<IJobViewModelTreeNode> UnorderedChildJobs =>
    _dependencyCycleCheckingRefreshPipelinesSchemasJob.RefreshPipelinesSchemasJob
      .RefreshPipelineSchemasJobGroups
      .Select(jg => new RefreshPipelineSchemasJobViewModel(
        jg,
        _timeFormatter,
        _refreshPipelineInputSchemaMessagesProvider));

  public override IEnumerable<IJobMessageViewModelTreeNode> Messages
  {
    get
    {
      if (_dependencyCycleCheckingRefreshPipelinesSchemasJob.DependencyCycleDetectionJob
        .HasDependencyCycles)
      {
        yield return new JobMessageViewModel(
          Id + "DependencyCycleError",
          new JobMessage(
            JobMessageType.Error,
            RefreshSchemaText.Refresh_Failed_CyclicDependency
              .FormatWith(GetDependencyCycleNodeNames(
                _dependencyCycleCheckingRefreshPipelinesSchemasJob
                  .DependencyCycleDetectionJob))));
      }
    }
  }

  /// <summary>
  /// Quotes each pipeline's display name with Identifier_Quotes and joins the results with
  /// Identifier_Delimiter, following the order of the cycle's Nodes.
  /// </summary>
  private static string GetDependencyCycleNodeNames(
    DependencyCycleDetectionJob<IPipeline> dependencyCycleDetectionJob) =>
    dependencyCycleDetectionJob.DependencyCycle.Nodes
      .Select(p => ValidationCodeText.Identifier_Quotes.FormatWith(p.Name.Display))
      .Join(ValidationCodeText.Identifier_Delimiter);
}
