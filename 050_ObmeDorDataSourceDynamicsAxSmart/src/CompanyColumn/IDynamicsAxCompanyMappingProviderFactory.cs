/*
 * Declares creation of a company mapping provider bound to one configured data source.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    public interface IDynamicsAxCompanyMappingProviderFactory
    {
        IDynamicsAxCompanyMappingProvider Create(IConfiguredDataSource dataSource);
    }
}
