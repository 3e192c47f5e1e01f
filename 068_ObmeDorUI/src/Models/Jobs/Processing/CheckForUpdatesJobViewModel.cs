/*
 * Presents a CheckForUpdatesJob as a job view model. Its messages are one node per job message, in
 * the job's own order, followed by one exception node when the job holds an exception.
 */
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing;

public class CheckForUpdatesJobViewModel
  : JobViewModel
{
  private CheckForUpdatesJob _checkForUpdatesJob;

  public CheckForUpdatesJobViewModel(CheckForUpdatesJob job, ITimeFormatter timeFormatter)
    : base(job, timeFormatter)
  {
    _checkForUpdatesJob = job;
  }

  public override string Id => GetType().ToString();
  public override System.Enum Code => ProcessModelJobCode.CheckForModelUpdates;

  public override IEnumerable<IJobMessageViewModelTreeNode> Messages
  {
    get
    {
      for(var i = 0; i < _checkForUpdatesJob.Messages.Count; i++)
      {
        // Suffixing the index keeps ids distinct: the third message gets the full type name
        // followed by 2.
        yield return new JobMessageViewModel(Id + i, _checkForUpdatesJob.Messages[i]);
      }

      if(_checkForUpdatesJob.Exception != null)
      {
        yield return new JobExceptionViewModel(_checkForUpdatesJob.Exception, Id);
      }
    }
  }
}
