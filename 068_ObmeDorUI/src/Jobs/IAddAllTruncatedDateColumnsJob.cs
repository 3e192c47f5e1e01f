using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// The job that adds the truncated date columns of every date column (<see cref="AddAllTruncatedDateColumnsJob"/>).
    /// </summary>
    public interface IAddAllTruncatedDateColumnsJob : IJob
    {
    }
}
