/*
 * Declares two ways to build a loader company column provider for a pipeline and data source: a
 * general one and one used for lookup pipelines.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    public interface ILoaderCompanyColumnProviderFactory
    {
        ILoaderCompanyColumnProvider Create(IPipeline pipeline, IConfiguredDataSource dataSource);

        ILoaderCompanyColumnProvider CreateForLookups(IPipeline pipeline, IConfiguredDataSource dataSource);
    }
}
