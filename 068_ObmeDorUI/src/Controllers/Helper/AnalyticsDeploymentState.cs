/*
 * Three states: model has no analytics, or analytics deployed or not.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.Helper {
	[JavaScriptEnum("ObmeDor.UI")]
	public enum AnalyticsDeploymentState {
		ModelHasNoAnalytics,
		AnalyticsDeployed,
		AnalyticsNotDeployed,
	}
}
