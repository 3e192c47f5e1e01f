namespace ObmeDor.UI.Resources;

/// <summary>
/// The verdict of a real-time analysis for one pipeline (stored as an attribute of
/// <see cref="RealTimeAnalysisPipelineInfo"/>); written from its callers.
/// </summary>
public enum RealTimeSupportResult
{
	Supported,
	Unsupported,
	Skipped
}
