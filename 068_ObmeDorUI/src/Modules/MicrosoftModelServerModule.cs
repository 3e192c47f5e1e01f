using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.ModelServers;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Resources.View;
using ObmeDor.UI.Validation;
using ObmeDor.UI.Validation.ModelServer;
using Pelvazo.Query.Connections;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Validation.ModelServers;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Modules
{
    public class MicrosoftModelServerModule : Module, IViewModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Keyed by connection info type so this message builder only answers for Microsoft
            // model server connections.
            builder.RegisterType<ModelServerInvalidConnectionMessageBuilder>().Keyed<IInvalidConnectionMessageBuilder>(typeof(MicrosoftModelServerConnectionInfo));
            builder.RegisterType<ResourceClearSensitiveInfoHandlerProxy<MicrosoftModelServerResource>>().Keyed<IResourceClearSensitiveInfoHandler>(typeof(MicrosoftModelServerResource));
        }
        
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterResourceRuleSet<IModelServerRuleSet>();
            builder.RegisterType<ModelServerBackgroundValidationModule>().As<IBackgroundValidationModule>();

            // One configured server instance is exposed under four interfaces; resolving any of
            // them reads the same resource Data.
            // The resource holds the server's state (ModellerResource<IModelServer>); the configured server is made from it.
            builder.Register(c => c.Resolve<IConfiguredModelServerFactory>().Create(c.Resolve<ModellerResource<IModelServer>>())).As<IConfiguredModelServer>().As<IWarehouseServerProvider>().As<ICubeServerProvider>().As<ILegacyModelServer>();

            builder.RegisterType<MicrosoftModelServerResourceView>().As<IResourceViewInfo>();

            // A server view has no model: its warehouse rules read the view's own server, and the model the rule set
            // names only when no warehouse is found stays null.
            builder.Register(c => new OwnModelServerProvider(c.Resolve<IConfiguredModelServer>())).As<IModelServerProvider>();
            builder.Register(c => new WarehouseServerRuleSet(c.Resolve<IModelServerProvider>(), null)).As<IWarehouseServerRuleSet>();
        }

        private class OwnModelServerProvider : IModelServerProvider
        {
            public OwnModelServerProvider(IConfiguredModelServer modelServer)
            {
                ModelServer = MaybeEx.Maybe(modelServer);
            }

            public Maybe<IConfiguredModelServer> ModelServer { get; }
        }
    }
}
