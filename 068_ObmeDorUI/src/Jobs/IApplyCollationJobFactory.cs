/*
 * Factory that returns a new apply-collation job; it takes no arguments.
 */
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
    public interface IApplyCollationJobFactory
    {
        ApplyCollationJob CreateApplyCollationJob();
    }
}
