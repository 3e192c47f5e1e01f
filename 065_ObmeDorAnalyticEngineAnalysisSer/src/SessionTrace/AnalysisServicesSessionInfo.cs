/*
 * Holds the session id that SessionTraceHandler passes to its connection factory.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    public class AnalysisServicesSessionInfo
    {
        public AnalysisServicesSessionInfo(string sessionId)
        {
            SessionId = sessionId;
        }

        public string SessionId { get; private set; }
    }
}
