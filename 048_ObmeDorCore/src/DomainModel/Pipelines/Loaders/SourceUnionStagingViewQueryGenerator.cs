using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// One supplier's part of a table loader's union staging view (written from the interface's comment and its two
/// callers, the table loader's publisher and the preview union; no implementation was in the tree): the supplier's
/// staging columns, by their warehouse names, read from its staging (or preview) table.
/// </summary>
public class SourceUnionStagingViewQueryGenerator : ISourceUnionStagingViewQueryGenerator
{
    public QSelect GenerateIndividualStagingTableSelectQuery(ITableId tableId, IPipelineTableSchema dataSupplierStagingSchema,
        IFromDataSourceTableLoader loader)
    {
        var table = new QTable(tableId);
        var select = new QSelect(table);
        select.AddColumns(dataSupplierStagingSchema.Columns.Select(c => new QColumn(c.Name.Database) { Table = table }));
        return select;
    }
}
