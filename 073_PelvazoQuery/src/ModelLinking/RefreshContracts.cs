namespace Pelvazo.Query.ModelLinking
{
	/// <summary>
	/// The outcome of a refresh (FailedEvaluation, FailedProcessing or SuccessfulRefresh; see RefreshResultExtensions.Match).
	/// </summary>
	public interface IRefreshResult
	{
	}

	/// <summary>
	/// Whether a pipeline supports real-time refresh (SupportsRealTime, DoesNotSupportRealTime or SkipsRealTime).
	/// </summary>
	public interface IRealTimeSupport
	{
	}

	/// <summary>
	/// Whether a pipeline supports on-demand refresh (PipelineSupportsOnDemandRefresh,
	/// PipelineDoesNotSupportOnDemandRefresh or PipelineSkipsOnDemandRefresh).
	/// </summary>
	public interface IPipelineOnDemandRefreshSupport
	{
	}

	/// <summary>
	/// This semantic model pipeline can on demand refresh its source files when asked to do so.
	/// </summary>
	public record PipelineSupportsOnDemandRefresh : IPipelineOnDemandRefreshSupport;

	/// <summary>
	/// One pipeline of the model and what it supports for on-demand refresh.
	/// </summary>
	public record OnDemandRefreshPipelineResults(
		string Name,
		System.Guid? ResourceId,
		IPipelineOnDemandRefreshSupport EvaluatedSupport);

	/// <summary>
	/// Who asked for an on-demand refresh, and from which analytic.
	/// </summary>
	public record OnDemandTriggerDetails(string AnalyticsName, string User);
}
