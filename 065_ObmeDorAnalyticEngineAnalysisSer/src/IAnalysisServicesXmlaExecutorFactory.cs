/*
 * Contract for turning an Analysis Services Server into an IXmlaExecutor.
 */
using Microsoft.AnalysisServices;

namespace ObmeDor.AnalyticEngine.AnalysisServices;

public interface IAnalysisServicesXmlaExecutorFactory
{
    IXmlaExecutor CreateXmlaExecutor(Server server);
}
