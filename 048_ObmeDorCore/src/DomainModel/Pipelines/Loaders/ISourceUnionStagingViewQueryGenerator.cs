/*
 * Builds a select query over one data supplier's staging table, given its table id, staging schema
 * and table loader.
 */
using ObmeDor.SqlGraph;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface ISourceUnionStagingViewQueryGenerator
{
    QSelect GenerateIndividualStagingTableSelectQuery(ITableId tableId,
        IPipelineTableSchema dataSupplierStagingSchema, IFromDataSourceTableLoader loader);
}
