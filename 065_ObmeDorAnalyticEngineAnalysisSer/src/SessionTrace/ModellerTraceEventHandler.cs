/*
 * Delegate for callbacks that receive an Analysis Services TraceEventArgs.
 */
using Microsoft.AnalysisServices;

namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    public delegate void ModellerTraceEventHandler(TraceEventArgs args);
}
