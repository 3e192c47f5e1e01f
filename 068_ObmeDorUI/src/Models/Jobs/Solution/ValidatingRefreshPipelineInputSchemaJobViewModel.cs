/*
 * Displays one pipeline's validating input-schema refresh job, with the id and caption taken from
 * that pipeline. Its messages come entirely from the injected messages provider, which receives
 * this view model's Id along with the job.
 */
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Solution;

public class ValidatingRefreshPipelineInputSchemaJobViewModel
  : JobViewModel
{
  private IValidatingRefreshPipelineInputSchemaJob _validatingRefreshPipelineInputSchemaJob;
  private IValidatingRefreshPipelineInputSchemaMessagesProvider _refreshMessagesProvider;

  public ValidatingRefreshPipelineInputSchemaJobViewModel(IValidatingRefreshPipelineInputSchemaJob job, ITimeFormatter timeFormatter, IValidatingRefreshPipelineInputSchemaMessagesProvider refreshMessagesProvider)
    : base(job, timeFormatter)
  {
    _validatingRefreshPipelineInputSchemaJob = job;
    _refreshMessagesProvider = refreshMessagesProvider;
  }

  /// <summary>
  /// The id is the full type name followed by the pipeline id, so siblings built by an aggregate
  /// parent for different pipelines get distinct ids.
  /// </summary>
  public override string Id => GetType().ToString() + _validatingRefreshPipelineInputSchemaJob.Pipeline.Id;

  public override System.Enum Code => CommonJobCode.RefreshPipelineSourceSchema;

  public override IStringFormatArguments CaptionArguments =>
    new StringFormatArguments(_validatingRefreshPipelineInputSchemaJob
      .Pipeline
      .Name.Display.DefaultCultureValue);

  public override IEnumerable<IJobMessageViewModelTreeNode> Messages =>
    _refreshMessagesProvider.GetMessages(Id, _validatingRefreshPipelineInputSchemaJob);
}
