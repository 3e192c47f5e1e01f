/*
 * Builds warehouse table schemas from a REST result schema. The result table schema also depends
 * on the model process options, but the temporary table schema does not. Result columns can be
 * built directly from input and output column lists.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public interface IRestWarehouseResultTableSchemaGenerator
    {
        WarehouseTableSchema CreateResultTableWarehouseSchema(RestResultSchema schema, ModelProcessOptions processOptions);

        WarehouseTableSchema CreateTempTableWarehouseSchema(RestResultSchema schema);

        IReadOnlyList<WarehouseTableColumn> CreateResultTableColumns(IEnumerable<RestResultInput> inputColumns, IEnumerable<RestResultOutput> outputColumns);
    }
}
