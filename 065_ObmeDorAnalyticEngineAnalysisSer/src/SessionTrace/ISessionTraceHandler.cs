/*
 * Session trace handler contract with two calls: Start and WaitForTraceToComplete.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    public interface ISessionTraceHandler
    {
        void Start();
        void WaitForTraceToComplete();
    }
}
