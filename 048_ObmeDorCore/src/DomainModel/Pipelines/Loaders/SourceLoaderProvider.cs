/*
 * Finds the loader that really reads from a data source. Table and query loaders are returned as
 * they are, a pipeline loader is followed to its source pipeline's loader, and every other kind
 * gives null.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance(As = new[]{typeof(ISourceLoaderProvider)})]
    public class SourceLoaderProvider : ISourceLoaderProvider
    {
        public IFromDataSourceLoader GetSourceLoader(ILoader loader)
        {
            return GetSourceLoaderInner(loader, new HashSet<DomainObjectId>());
        }

        static IFromDataSourceLoader GetSourceLoaderInner(ILoader loader, HashSet<DomainObjectId> pipelinesVisited)
        {
            return loader.Match(
                (dataSourceTableLoader) => dataSourceTableLoader,
                (dataSourceQueryLoader) => dataSourceQueryLoader,
                (dateSettingsLoader) => null,
                (dataEntryLoader) => null,
                pipelineLoader =>
                {
                    var pipelineReference = pipelineLoader.SourcePipeline;
                    // A reference that cannot be resolved gives null instead of failing.
                    if (!pipelineReference.IsValid) return null;
                    var pipeline = pipelineReference.Resolve();
                    // The visited set stops cycles: starting from A, which loads from B, which
                    // loads from A, the walk visits B, then A, then meets B again and returns
                    // null.
                    if (!pipelinesVisited.Add(pipeline.Id)) return null;
                    return GetSourceLoaderInner(pipeline.Loader, pipelinesVisited);
                },
                (warehouseQueryLoader) => null
            );
        }
    }
}
