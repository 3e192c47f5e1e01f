/*
 * Creates a new on-demand refresh analysis info job, taking no inputs.
 */
namespace ObmeDor.UI.Processing.OnDemandRefresh;

public interface IUpdateOnDemandRefreshAnalysisInfoJobFactory
{
    IUpdateOnDemandRefreshAnalysisInfoJob CreateJob();
}
