/*
 * Wires analysis-services connection and dimension-tree services into the container. Most are
 * mapped by type, the dimension-tree connection manager is an existing shared instance, and the
 * cube structure provider is built by a delegate.
 */
using GarmeFen.Core;
using GarmeFen.Presentation.CubeConfiguration;
using GarmeFen.Presentation.DimensionTree;
using GarmeFen.Portal.Controls.TreeViews.DimensionTrees;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CubeConfiguration;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.DataSources;
using GarmeFen.Resources.Connections;
using Pelvazo.DependencyInjection;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Models.DataSource;

namespace GarmeFen.Portal.Modules;

public class AnalysisServicesModule : Module {
	protected override void Load(ContainerBuilder builder) {
		builder.RegisterType<AutofacInvalidConnectionMessageBuilderFactory>()
			.As<IInvalidConnectionMessageBuilderFactory>();

		builder.RegisterInstance(DimensionTreeConnectionManager.Instance, false)
			.As<IDimensionTreeConnectionManager>();

		// When the provider is resolved, the delegate resolves a CubeConfigurationTreeStrategy
		// from the container and passes it in, so that strategy must also be registered somewhere.
		builder.Register(c => {
			return new DimensionTreeCubeStructureProvider(c.Resolve<CubeConfigurationTreeStrategy>());
		}).As<ICubeStructureProvider>();

		builder.RegisterType<ResourceConnectionManager>().As<IResourceConnectionManager>();

		builder.RegisterType<NewOrganizationOlapDataSourceFactory>()
			.As<INewOrganizationDataServerFactory>();
	}
}
