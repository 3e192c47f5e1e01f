/*
 * Pairs a chosen Analysis Services process type with a human-readable reason.
 */
using Microsoft.AnalysisServices;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public record ProcessTypeAndReason(ProcessType ProcessType, string Reason);
}
