using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Models.Jobs.ModelCreation;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Solution;

/// <summary>
///   A wrapper around a <see cref="RefreshDataSourceJob" /> that is
///   responsible for displaying the proper job information to a user.
/// </summary>
public class RefreshDataSourceJobViewModel
  : JobViewModel
{
  /// <summary>
  /// Despite its name, this field holds the data source job, not a pipelines job.
  /// </summary>
  private RefreshDataSourceJob _refreshPipelinesJob;

  public RefreshDataSourceJobViewModel(RefreshDataSourceJob job, ITimeFormatter timeFormatter)
    : base(job, timeFormatter)
  {
    _refreshPipelinesJob = job;
  }

  /// <summary>
  ///   Gets the identifier.
  /// </summary>
  /// <value>The identifier.</value>
  public override string Id => GetType().ToString() + _refreshPipelinesJob.DataSource.Id;

  /// <summary>
  ///   Gets the job code.
  /// </summary>
  /// <value>The job code.</value>
  public override System.Enum Code =>
    InitializeModelJobCode.RefreshDataSource;

  /// <summary>
  ///   Gets the caption arguments.  These arguments are supplied to the
  ///   <see cref="JobViewModel.Caption" />
  ///   property.
  /// </summary>
  /// <value>The caption arguments.</value>
  public override IStringFormatArguments CaptionArguments =>
    new StringFormatArguments(_refreshPipelinesJob.DataSource.Name);

  /// <summary>
  ///   Gets the messages.
  /// </summary>
  /// <value>The messages.</value>
  public override IEnumerable<IJobMessageViewModelTreeNode> Messages
  {
    get
    {
      // Only the exception's message text is shown, as a single error; its stack and inner
      // exceptions are not shown.
      if(_refreshPipelinesJob.DataSourceException != null)
      {
        // The suffix keeps this message's Id apart from the node's own Id.
        yield return new JobMessageViewModel(
          Id + "SchemaException",
          new JobMessage(
            JobMessageType.Error,
            _refreshPipelinesJob.DataSourceException.Message));
      }
    }
  }
}
