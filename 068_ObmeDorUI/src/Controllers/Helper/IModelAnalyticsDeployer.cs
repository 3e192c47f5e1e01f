/*
 * Deploys a model's analytics and reports their deployment state.
 */
namespace ObmeDor.UI.Controllers.Helper {
	public interface IModelAnalyticsDeployer {
		void Deploy();

		AnalyticsDeploymentState DeploymentState { get; }
	}
}
