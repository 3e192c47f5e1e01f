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
public class RefreshPipelinesConfigurationPlaceholderJobViewModel
  : PlaceholderJobViewModel
{
  /// <summary>
  ///   Initializes a new instance of the
  ///   <see cref="RefreshPipelinesConfigurationPlaceholderJobViewModel" /> class.
  /// </summary>
  /// <param name="dependency">A job for which to produce a model.</param>
  public RefreshPipelinesConfigurationPlaceholderJobViewModel(
    IRefreshPipelinesJob dependency)
    : base(dependency)
  {
  }

  /// <summary>
  /// It shares its code with the real configuration job, so both display under the same caption
  /// resource.
  /// </summary>
  public override System.Enum Code =>
    InitializeModelJobCode.RefreshPipelinesConfiguration;
}
