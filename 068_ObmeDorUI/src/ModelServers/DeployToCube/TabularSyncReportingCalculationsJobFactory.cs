/*
 * Factory that builds the Tabular variant of the reporting-calculation sync job from its own
 * injected dependencies. It is registered per dependency under its interface. Each Create call
 * returns a new job that shares this factory's model, deployer, calculation source, cube server
 * provider and model resource.
 */
using Autofac.AttributeExtensions;

using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Tabular;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    [InstancePerDependency(As = new[] { typeof(ITabularSyncReportingCalculationsJobFactory) })]
    public class TabularSyncReportingCalculationsJobFactory : ITabularSyncReportingCalculationsJobFactory
    {
        private readonly IReadOnlyModel model;
        private readonly IDeployCalculationGroupToTabular deployer;
        private readonly ITabularCalculationSource calculationSource;
        private readonly ICubeServerProvider cubeServerProvider;
        private readonly IModelResource modelResource;

        public TabularSyncReportingCalculationsJobFactory(
            IReadOnlyModel model,
            IDeployCalculationGroupToTabular deployer,
            ITabularCalculationSource calculationSource,
            ICubeServerProvider cubeServerProvider,
            IModelResource modelResource)
        {
            this.model = model;
            this.deployer = deployer;
            this.calculationSource = calculationSource;
            this.cubeServerProvider = cubeServerProvider;
            this.modelResource = modelResource;
        }

        // Nothing runs here. The caller gets a job that is not yet started and reads the model's
        // DeployCalculations flag only when it performs its action.
        public ISyncReportingCalculationsJob Create()
            => new TabularSyncUserReportingCalculationsJob(
                this.deployer,
                this.calculationSource,
                this.model,
                this.cubeServerProvider,
                this.modelResource);
    }
}
