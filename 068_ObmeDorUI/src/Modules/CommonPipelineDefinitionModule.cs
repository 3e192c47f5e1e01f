/*
 * Registers the common pipeline definition resource's Data as the ICommonPipelineDefinitionState
 * service and, when views are configured, registers that resource's view type as an
 * IResourceViewInfo.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.View;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Modules
{
    public class CommonPipelineDefinitionModule : Module, IViewModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Consumers get the resource's Data object, so the resource must be resolvable
            // wherever this state is requested.
            builder
                .Register(c => c.Resolve<CommonPipelineDefinitionResource>().Data).
                As<ICommonPipelineDefinitionState>();
        }

        public void ConfigureForView(ContainerBuilder builder)
        {
            builder
                .RegisterType<CommonPipelineDefinitionResourceView>()
                .As<IResourceViewInfo>();
        }
    }
}
