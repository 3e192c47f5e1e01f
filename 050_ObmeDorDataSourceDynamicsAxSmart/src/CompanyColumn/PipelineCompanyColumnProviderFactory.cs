/*
 * Creates a pipeline company column provider for one pipeline and data source. It pairs a loader
 * provider from the injected factory with a lookup provider that reuses the same factory for the
 * pipelines its lookups read from. The factory is registered as a single instance and keeps no
 * per-pipeline state.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    [SingleInstance(As = [typeof(IPipelineCompanyColumnProviderFactory)])]
    public class PipelineCompanyColumnProviderFactory : IPipelineCompanyColumnProviderFactory
    {
        private readonly ILoaderCompanyColumnProviderFactory _loaderCompanyColumnProviderFactory;

        public PipelineCompanyColumnProviderFactory(ILoaderCompanyColumnProviderFactory loaderCompanyColumnProviderFactory)
        {
            _loaderCompanyColumnProviderFactory = loaderCompanyColumnProviderFactory;
        }

        public IPipelineCompanyColumnProvider Create(IPipeline pipeline, IConfiguredDataSource dataSource)
        {
            return new PipelineCompanyColumnProvider(pipeline, _loaderCompanyColumnProviderFactory.Create(pipeline, dataSource), new LookupCompanyColumnProvider(pipeline, dataSource, _loaderCompanyColumnProviderFactory));
        }
    }
}
