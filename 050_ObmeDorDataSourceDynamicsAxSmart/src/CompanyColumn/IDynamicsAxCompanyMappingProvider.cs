/*
 * Declares how a company column mapping between a foreign-key pipeline and a primary-key pipeline
 * is obtained, along with the column on each side. The mapping and foreign-key calls are
 * asynchronous and cancellable.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    public interface IDynamicsAxCompanyMappingProvider
    {
        Task<ColumnMapping> GetCompanyMapping(IPipeline foreignKey, IPipeline primaryKey, CancellationToken cancellationToken);

        IColumn GetPrimaryKeyInCompanyMapping(IPipeline primaryKey);

        Task<IColumn> GetForeignKeyInCompanyMapping(IPipeline foreignKey, IPipeline primaryKey, CancellationToken cancellationToken);
    }
}
