/*
 * Declares a yes-or-no test of whether a pipeline was created from a virtual table.
 */
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.ModelUpdating
{
    public interface IPipelineCreatedFromTableJudge
    {
        bool IsCreatedFrom(IPipeline pipeline, VirtualTableId tableId, IDataSourceReference dataSource);
        /// <summary>
        /// Has the same name as the overload above; the compile-time type of the data source
        /// argument picks which one runs.
        /// </summary>
        bool IsCreatedFrom(IPipeline pipeline, VirtualTableId tableId, IConfiguredDataSource dataSource);
    }
}
