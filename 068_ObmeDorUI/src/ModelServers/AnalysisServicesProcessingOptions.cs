/*
 * Holds one setting, MaxParallel, which stays zero until assigned.
 */
using ObmeDor.AnalyticEngine.AnalysisServices;

namespace ObmeDor.UI.ModelServers;

public class AnalysisServicesProcessingOptions : IAnalysisServicesProcessingOptions
{
    public int MaxParallel { get; set; }
}
