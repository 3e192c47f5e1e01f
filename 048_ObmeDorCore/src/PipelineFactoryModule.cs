/*
 * Container module that maps IFromPipelinePipelineConfigurator to FromPipelinePipelineConfigurator
 * so it can be resolved by interface.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
namespace ObmeDor.Core
{
    public class PipelineFactoryModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<FromPipelinePipelineConfigurator>().As<IFromPipelinePipelineConfigurator>();
        }
    }
}
