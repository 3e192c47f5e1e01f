using ObmeDor.Core.Jobs;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UICore.JobViewModels;

/// <summary>
/// The job view model's constructor: the state comes straight from the job.
/// </summary>
public abstract partial class JobViewModel
{
    protected JobViewModel(IJob job, ITimeFormatter timeFormatter)
        : base(new JobStateProvider(job))
    {
        Job = job;
        TimeFormatter = timeFormatter;
    }
}
