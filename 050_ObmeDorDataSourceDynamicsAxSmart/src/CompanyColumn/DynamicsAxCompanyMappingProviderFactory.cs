/*
 * Builds a company mapping provider for a given configured data source and passes it the three
 * shared services this factory received. Autofac registers the factory once per lifetime scope
 * under its interface, so every provider created within one scope gets the same service instances
 * and differs only in its data source.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies.TableCollections;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    [InstancePerLifetimeScope( As = new[] { typeof( IDynamicsAxCompanyMappingProviderFactory ) } )]
    public class DynamicsAxCompanyMappingProviderFactory : IDynamicsAxCompanyMappingProviderFactory
    {
        private readonly IDynamicsAxTableCollections _tableCollectionsProvider;
        private readonly IPipelineCompanyColumnProviderFactory _pipelineCompanyColumnProviderFactory;
        private readonly ISourceLoaderProvider _sourceLoaderProvider;

        public DynamicsAxCompanyMappingProviderFactory(IDynamicsAxTableCollections tableCollectionsProvider, 
            IPipelineCompanyColumnProviderFactory pipelineCompanyColumnProviderFactory, 
            ISourceLoaderProvider sourceLoaderProvider )
        {
            _tableCollectionsProvider = tableCollectionsProvider;
            _pipelineCompanyColumnProviderFactory = pipelineCompanyColumnProviderFactory;
            _sourceLoaderProvider= sourceLoaderProvider;
        }

        public IDynamicsAxCompanyMappingProvider Create( IConfiguredDataSource dataSource )
        {
            // A new provider is built on every call; nothing is cached per data source.
            return new DynamicsAxCompanyMappingProvider( _pipelineCompanyColumnProviderFactory, _tableCollectionsProvider, _sourceLoaderProvider, dataSource );
        }
    }
}
