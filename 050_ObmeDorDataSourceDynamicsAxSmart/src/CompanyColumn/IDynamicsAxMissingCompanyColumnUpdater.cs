/*
 * Declares an update step for a table loader pipeline concerning a missing company column.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    public interface IDynamicsAxMissingCompanyColumnUpdater
    {
        void Update(IPipeline<IFromDataSourceTableLoader> pipeline);
    }
}
