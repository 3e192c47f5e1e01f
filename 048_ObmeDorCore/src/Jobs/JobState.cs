/*
 * Lifecycle stage of a job: pending, running or finished.
 */
namespace ObmeDor.Core.Jobs
{
    public enum JobState
    {
        Pending,
        Running,
        Finished
    }
}
