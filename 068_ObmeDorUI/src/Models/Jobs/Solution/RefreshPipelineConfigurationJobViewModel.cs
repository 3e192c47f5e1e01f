/*
 * Displays the refresh of one pipeline's configuration. The id and caption come from that
 * pipeline, and the only message is an exception node, produced when the job recorded a
 * data-source exception.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Models.Jobs.ModelCreation;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Solution;

public class RefreshPipelineConfigurationJobViewModel
  : JobViewModel
{
  private RefreshPipelineConfigurationJob _refreshPipelineConfigurationJob;

  public RefreshPipelineConfigurationJobViewModel(RefreshPipelineConfigurationJob job, ITimeFormatter timeFormatter)
    : base(job, timeFormatter)
  {
    _refreshPipelineConfigurationJob = job;
  }

  /// <summary>
  /// Appending the pipeline id keeps apart the siblings that
  /// RefreshPipelinesConfigurationJobViewModel creates, one per pipeline, since they all share the
  /// same type name.
  /// </summary>
  public override string Id => GetType().ToString() + _refreshPipelineConfigurationJob.Pipeline.Id;

  public override System.Enum Code => InitializeModelJobCode.RefreshPipelineConfiguration;

  public override IStringFormatArguments CaptionArguments =>
    new StringFormatArguments(_refreshPipelineConfigurationJob.Pipeline.Name.Display
      .DefaultCultureValue);

  public override IEnumerable<IJobMessageViewModelTreeNode> Messages
  {
    get
    {
      // With no exception the iterator ends without yielding, so the message list is empty.
      if (_refreshPipelineConfigurationJob.DataSourceException != null)
      {
        yield return new JobExceptionViewModel(
          _refreshPipelineConfigurationJob.DataSourceException,
          Id);
      }
    }
  }
}
