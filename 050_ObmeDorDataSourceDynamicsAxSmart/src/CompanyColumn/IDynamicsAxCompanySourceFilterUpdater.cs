/*
 * Declares an update step that adjusts a table loader pipeline's source filter for company
 * columns.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    public interface IDynamicsAxCompanySourceFilterUpdater
    {
        void Update(IPipeline<IFromDataSourceTableLoader> pipeline);
    }
}
