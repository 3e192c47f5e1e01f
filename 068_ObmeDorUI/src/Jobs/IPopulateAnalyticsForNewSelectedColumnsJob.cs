using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// The job that populates analytics of newly selected columns (<see cref="PopulateAnalyticsForNewSelectedColumnsJob"/>).
    /// </summary>
    public interface IPopulateAnalyticsForNewSelectedColumnsJob : IJob
    {
    }
}
