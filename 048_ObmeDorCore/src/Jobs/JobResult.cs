/*
 * Outcome of a job: success, error or canceled.
 */
namespace ObmeDor.Core.Jobs
{
    public enum JobResult
    {
        Success,
        Error,
        Canceled
    }
}
