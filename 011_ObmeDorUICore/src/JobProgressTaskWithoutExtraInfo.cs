using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore;

/// <summary>
/// A job progress task that sends no extra information with its progress.
/// </summary>
public abstract class JobProgressTask<TJob> : JobProgressTask<TJob, object>
    where TJob : IJob
{
    protected JobProgressTask(TJob job)
        : base(job)
    {
    }

    public override object ExtraInfo => null!;
}
