/*
 * Reduces a group of jobs to one result, where Error takes precedence over Canceled and both count
 * only for finished jobs whose error behavior is Fail.
 */
using System.Linq;
using Serilog;

namespace ObmeDor.Core.Jobs
{
	public static class JobGroupResult
    {
        public static JobResult GetResult(IJobGroup jobGroup)
        {
            // Null jobs, unfinished jobs and jobs with another error behavior are ignored, so an
            // empty group, or one holding only such jobs, gives Success.
            if (jobGroup.Jobs.Any(
                    job => job != null && job.State == JobState.Finished && job.Result == JobResult.Error &&
                           job.ErrorBehavior == JobErrorBehavior.Fail))
            {
                return JobResult.Error; 
            }

            if (jobGroup.Jobs.Any(
                    job => job != null && job.State == JobState.Finished && job.Result == JobResult.Canceled &&
                           job.ErrorBehavior == JobErrorBehavior.Fail))
            {
                return JobResult.Canceled;
            }

            return JobResult.Success;
        }
    }
}
