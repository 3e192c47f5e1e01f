/*
 * Registers the cube dimensions provider, cube dimension generator and measure groups provider
 * against their interfaces, so the container can build CubeDimensionsProvider together with its
 * generator dependency.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.Core.Analytics.CubeModel;

namespace ObmeDor.CubeModelBuilders
{
    public class CubeModelBuildersModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<CubeDimensionsProvider>().As<ICubeDimensionsProvider>();
            builder.RegisterType<CubeDimensionGenerator>().As<ICubeDimensionGenerator>();
            builder.RegisterType<MeasureGroupsProvider>().As<IMeasureGroupsProvider>();
        }
    }
}
