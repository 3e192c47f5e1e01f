/*
 * Lists the pipeline references a loader state depends on by matching on its six kinds. The first
 * three kinds have none. A data-entry loader depends on the pipelines behind its picklist columns,
 * a pipeline loader on its source pipeline, and a warehouse query loader on its tokens.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    [SingleInstance(As = new[] { typeof(ILoaderDependenciesProvider) })]
    public class LoaderDependenciesProvider : ILoaderDependenciesProvider
    {
        public System.Collections.Generic.IEnumerable<IPipelineReferenceState> Dependencies(ILoaderState loaderState)
        {
            return loaderState.Match(
                _ => System.Array.Empty<IPipelineReferenceState>(),
                _ => System.Array.Empty<IPipelineReferenceState>(),
                _ => System.Array.Empty<IPipelineReferenceState>(),
                dataEntryLoader => dataEntryLoader.Columns
                    .Select(col => col.DataType)
                    .OfType<Relational.PicklistDataType>()
                    .Select(p => p.PicklistPipeline),
                pipelineLoader => { return new[] { pipelineLoader.SourcePipelineReference }; },
                warehouseQueryLoader => warehouseQueryLoader.Tokens);
        }
    }
}
