using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Processing.OnDemandRefresh
{
    /// <summary>
    /// The job that stores, on the published model, which pipelines support an on-demand refresh
    /// (<see cref="UpdateOnDemandRefreshAnalysisInfoJob"/>).
    /// </summary>
    public interface IUpdateOnDemandRefreshAnalysisInfoJob : IJob
    {
    }
}
