/*
 * A pipeline counts as a date pipeline only when its loader matches the third of the six Match
 * cases; every other pipeline is regular.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines;

[SingleInstance(As = [typeof(IPipelineTypeJudge)])]
public class PipelineTypeJudge : IPipelineTypeJudge
{
    public bool IsDatePipeline(IPipeline pipeline)
    {
        return pipeline.Loader.Match(
            _ => false,
            _ => false,
            _ => true,
            _ => false,
            _ => false,
            _ => false
            );
    }

    public bool IsRegularPipeline(IPipeline pipeline)
    {
        return !IsDatePipeline(pipeline);
    }
}
