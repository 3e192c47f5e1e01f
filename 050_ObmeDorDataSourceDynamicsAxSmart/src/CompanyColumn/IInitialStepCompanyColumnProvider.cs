/*
 * Declares lookup of a pipeline's initial-step company column for a given configured data source.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    public interface IInitialStepCompanyColumnProvider
    {
        IColumn GetCompanyColumn(IPipeline pipeline, IConfiguredDataSource dataSource);
    }
}
