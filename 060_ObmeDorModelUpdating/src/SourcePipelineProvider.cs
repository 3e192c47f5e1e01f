/*
 * Returns the pipeline that a pipeline loader reads from, or null for every other loader kind.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.ModelUpdating;

[SingleInstance(As = [typeof(ISourcePipelineProvider)])]
public class SourcePipelineProvider : ISourcePipelineProvider
{
    public IPipeline? GetSourcePipeline(ILoader loader) =>
        loader.Match<IPipeline?>(
            dataSourceTableLoader => null,
            dataSourceQueryLoader => null,
            dateSettingsLoader => null, 
            dataEntryLoader => null, 
            pipelineLoader => !pipelineLoader.SourcePipeline.IsValid ? null : pipelineLoader.SourcePipeline.Resolve(),
            warehouseQueryLoader => null);
}
