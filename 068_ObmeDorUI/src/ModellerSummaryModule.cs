/*
 * Decorates another summary module. The inner module configures the item first, and then this
 * module adds the model module, a Repository as IResourceResolver, and a summary model-resource
 * provider. The last two are shared within each lifetime scope.
 */
using Pelvazo.DependencyInjection;
using GarmeFen.Core.Resources;
using ObmeDor.UI;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Resources.SummaryBuilders;
using Pelvazo.Web.Core.Models.Summaries;

namespace ObmeDor.UI
{
    public class ModellerSummaryModule<T> : ISummaryModule<T>
        where T : Resource
    {
        private readonly ISummaryModule<T> innerModule;

        public ModellerSummaryModule(ISummaryModule<T> innerModule)
        {
            this.innerModule = innerModule;
        }
        public void Configure(ContainerBuilder builder, T item)
        {
            innerModule.Configure(builder, item);

            // ModelModule builds IModelState by resolving ModelResource, so something in this
            // container, such as the inner module, must supply one.
            builder.RegisterModule<ModelModule>();
            builder.RegisterType<Repository>().As<IResourceResolver>()
                .InstancePerLifetimeScope();
            builder.RegisterType<SummaryModelResourceProvider>().As<IModelResourceProvider>()
                .InstancePerLifetimeScope();
        }
    }
}
