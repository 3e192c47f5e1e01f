/*
 * Defines a tool-usage exception that carries an InvalidAnalysisReason saying why an analysis
 * request was rejected.
 */
using GarmeFen.Core.Copilot;

namespace GarmeFen.Portal.Copilot;

internal class InvalidAnalysisException(InvalidAnalysisReason reason, string message) : InvalidToolUsageException(message) {
    public InvalidAnalysisReason Reason { get; } = reason;
}

internal enum InvalidAnalysisReason {
    NoDataAccess,
    NotFound,
    NotAnAnalysis,
    NotCopilotEnabled
}
