/*
 * Exposes a read-write MaxParallel integer setting for Analysis Services processing.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IAnalysisServicesProcessingOptions
    {
        int MaxParallel { get; set; }
    }
}
