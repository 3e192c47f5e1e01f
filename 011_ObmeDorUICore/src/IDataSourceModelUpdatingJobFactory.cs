/*
 * Declares a factory that creates an update job of type TUpdateJob, which must be an IJob.
 */
using ObmeDor.Core.Jobs;

namespace ObmeDor.UICore;

public interface IDataSourceModelUpdatingJobFactory<out TUpdateJob> where TUpdateJob : IJob
{
    TUpdateJob CreateJob();
}
