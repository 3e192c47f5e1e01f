/*
 * Parameterless void delegate for notifications that a trace has stopped.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    public delegate void ModellerTraceStoppedEventHandler();
}
