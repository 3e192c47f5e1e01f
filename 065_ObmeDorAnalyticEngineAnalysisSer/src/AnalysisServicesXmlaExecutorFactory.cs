/*
 * Wraps the given Analysis Services Server in a new AnalysisServicesXmlaExecutor on every call,
 * exposed only as IXmlaExecutor.
 */
using Microsoft.AnalysisServices;

namespace ObmeDor.AnalyticEngine.AnalysisServices;

public class AnalysisServicesXmlaExecutorFactory : IAnalysisServicesXmlaExecutorFactory
{
    public IXmlaExecutor CreateXmlaExecutor(Server server)
        => new AnalysisServicesXmlaExecutor(server);
}
