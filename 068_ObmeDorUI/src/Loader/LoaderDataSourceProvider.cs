/*
 * Exposes the data source behind a pipeline's loader by asking the finder for the loader's data
 * source reference, and resolves that reference only when one exists and is valid.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;

namespace ObmeDor.UI.Loader
{
    public class LoaderDataSourceProvider : IDataSourceProvider
    {
        private readonly IPipeline pipeline;
        private readonly LoaderDataSourceReferenceFinder dataSourceReferenceFinder;

        public LoaderDataSourceProvider(IPipeline pipeline, LoaderDataSourceReferenceFinder dataSourceReferenceFinder)
        {
            this.pipeline = pipeline;
            this.dataSourceReferenceFinder = dataSourceReferenceFinder;
        }

        /// <summary>
        /// Recomputed on every read from the pipeline's current loader. It is null for loader kinds
        /// without a reference or when the reference is invalid.
        /// </summary>
        public IConfiguredDataSource DataSource
        {
            get
            {
                IDataSourceReference dataSourceReference = dataSourceReferenceFinder.GetLoaderDataSourceReference(pipeline.Loader);
                return dataSourceReference == null || !dataSourceReference.IsValid ? null : dataSourceReference.Resolve();
            }
        }
    }
}
