using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Models.Jobs.ModelCreation;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs.Solution;

/// <summary>
///   A wrapper around a <see cref="IRefreshPipelinesJob" /> that is
///   responsible for displaying the proper job information to a user.
///   This job is used as a placeholder in the View to display a message
///   while its dependencies are running.
/// </summary>
public class RefreshDataSourcePlaceholderJobViewModel
  : PlaceholderJobViewModel
{
  /// <summary>
  ///   Initializes a new instance of the <see cref="RefreshDataSourcePlaceholderJobViewModel" /> class.
  /// </summary>
  /// <param name="refreshPipelinesJob">A job for which to produce a model.</param>
  public RefreshDataSourcePlaceholderJobViewModel(
    IRefreshPipelinesJob refreshPipelinesJob)
    : base(refreshPipelinesJob)
  {
  }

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
    new StringFormatArguments(string.Empty);
}
