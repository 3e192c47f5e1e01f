/*
 * Derives a query loader's final staging table id from the database value of the pipeline's
 * derived name.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance]
    public class FromDataSourceQueryLoaderStagingTableIdProvider
    {
        public LoaderFinalStagingTableId GetStagingTableId(IPipeline pipeline)
        {
            return new LoaderFinalStagingTableId(pipeline.DerivedPipelineName.Database.Value);
        }
    }
}
