/*
 * Displays one pipeline's group of schema-refresh jobs as a job group and tree root, taking its
 * state from an AggregateJobStateProvider built over the group. The id and caption come from the
 * group's pipeline. Its messages are produced by a messages provider injected by the caller, so
 * one provider can serve many groups.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Solution;

public class RefreshPipelineSchemasJobViewModel
  : JobGroupViewModel,
    IJobViewModelTreeRootNode
{
  private RefreshPipelineSchemasJobGroup _refreshPipelineSchemasJobGroup;
  private IValidatingRefreshPipelineInputSchemaMessagesProvider
    _refreshPipelineInputSchemaMessagesProvider;

  public RefreshPipelineSchemasJobViewModel(RefreshPipelineSchemasJobGroup job, ITimeFormatter timeFormatter, IValidatingRefreshPipelineInputSchemaMessagesProvider refreshPipelineInputSchemaMessagesProvider)
    : base(new AggregateJobStateProvider(job), timeFormatter)
  {
    _refreshPipelineSchemasJobGroup = job;
    _refreshPipelineInputSchemaMessagesProvider = refreshPipelineInputSchemaMessagesProvider;
  }

  public override System.Enum Code => CommonJobCode.RefreshPipelineSchemas;

  public override string Id => GetType().ToString() + _refreshPipelineSchemasJobGroup.Pipeline.Id;

  public override IStringFormatArguments CaptionArguments =>
    new StringFormatArguments(_refreshPipelineSchemasJobGroup
      .Pipeline
      .Name.Display.DefaultCultureValue);

  /// <summary>
  /// The provider is called with this view model's Id and the group's
  /// RefreshPipelineInputSchemaJob, and an empty sequence is passed to Or as the alternative
  /// result.
  /// </summary>
  public override IEnumerable<IJobMessageViewModelTreeNode> Messages =>
    _refreshPipelineSchemasJobGroup
      .RefreshPipelineInputSchemaJob
      .Select(j =>
        _refreshPipelineInputSchemaMessagesProvider.GetMessages(Id, j))
      .Or(Enumerable.Empty<IJobMessageViewModelTreeNode>());
}
