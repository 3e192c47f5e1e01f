using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// The job that populates analytics of the pipelines just added (<see cref="PopulateAnalyticsJob"/>).
    /// </summary>
    public interface IPopulateAnalyticsJob : IJob
    {
    }
}
