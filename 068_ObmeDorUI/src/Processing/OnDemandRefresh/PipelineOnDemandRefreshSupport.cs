/*
 * Bundles a pipeline's id and display name with its on-demand refresh support value for UI use.
 */
using ObmeDor.Core.DomainModel;
using Pelvazo.Query.ModelLinking;

namespace ObmeDor.UI.Processing.OnDemandRefresh;

internal record PipelineOnDemandRefreshSupport(
	DomainObjectId PipelineId,
	string DisplayName,
	IPipelineOnDemandRefreshSupport OnDemandRefreshSupport)
{
	/// <summary>
	/// True only when Match invokes its second handler; the first and third handlers yield false.
	/// </summary>
	public bool IsUnsupported =>
		OnDemandRefreshSupport.Match(
			_ => false,
			_ => true,
			_ => false);
}
