/*
 * Declares a messenger that reports a job progress task's state changes until it finishes.
 */
namespace ObmeDor.UICore;

public interface IJobStateMessenger
{
    Task MessageChangesUntilFinished<T>(IJobProgressTask<T> jobProgressTask) where T : class?;
}
