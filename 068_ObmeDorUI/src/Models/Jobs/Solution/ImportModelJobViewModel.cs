using ObmeDor.UI.Controllers.Helper.Solution;
using ObmeDor.UI.Models.Jobs.ModelCreation;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Solution;

/// <summary>
///   A wrapper around a <see cref="ImportModelJob" /> that is
///   responsible for displaying the proper job information to a user.
/// </summary>
public class ImportModelJobViewModel
  : JobViewModel
{
  /// <summary>
  ///   Initializes a new instance of the <see cref="ImportModelJobViewModel" /> class.
  /// </summary>
  /// <param name="job">A job for which to produce a model.</param>
  public ImportModelJobViewModel(ImportModelJob job, ITimeFormatter timeFormatter)
    : base(job, timeFormatter)
  {
  }
  
  /// <summary>
  /// The Id has no per-job part, so two import jobs in one tree would share it.
  /// </summary>
  public override string Id => GetType() + "";

  /// <summary>
  ///   Gets the job code.
  /// </summary>
  /// <value>The job code.</value>
  public override Enum Code =>
    InitializeModelJobCode.ImportModel;
}
