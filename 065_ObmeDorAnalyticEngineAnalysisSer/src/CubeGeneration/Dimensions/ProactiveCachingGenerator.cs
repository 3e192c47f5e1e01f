/*
 * Produces the proactive caching settings for dimensions. All four intervals get the same negative
 * one-second ISO 8601 duration, and the source is an inherited binding. Autofac registers it as a
 * single instance behind IProactiveCachingGenerator, yet each call returns a new object.
 */
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions;

[SingleInstance(As = new[]{typeof(IProactiveCachingGenerator)})]
internal class ProactiveCachingGenerator : IProactiveCachingGenerator
{
    public ProactiveCaching Generate()
    {
        return new ProactiveCaching
        {
            ForceRebuildInterval = "-PT1S",
            Latency = "-PT1S",
            SilenceInterval = "-PT1S",
            SilenceOverrideInterval = "-PT1S",
            Source = new Binding(BindingType.ProactiveCachingInheritedBinding)
        };
    }
}
