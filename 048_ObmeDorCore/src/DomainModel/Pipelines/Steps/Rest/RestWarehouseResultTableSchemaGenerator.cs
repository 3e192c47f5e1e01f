/*
 * Derives warehouse table layouts for storing REST results: a permanent result table keyed on the
 * request inputs, and a temp table. In the result table each input becomes a non-null key column.
 * An input flagged as hashed is stored as an Md5Hash key plus a nullable unhashed copy. Output
 * columns are always nullable and non-key in both tables. The temp table has no key columns, keeps
 * every input's raw data type, and always uses a clustered, non-columnstore layout.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

[SingleInstance(As = [typeof(IRestWarehouseResultTableSchemaGenerator)])]
public class RestWarehouseResultTableSchemaGenerator : IRestWarehouseResultTableSchemaGenerator
{
    public WarehouseTableSchema CreateResultTableWarehouseSchema(RestResultSchema schema, ModelProcessOptions processOptions)
    {
                // Enabling columnar storage makes the table a column store with a non-clustered
                // primary key. Without it, the table is a rowstore with a clustered key.
                return new WarehouseTableSchema(
                    CreateResultTableColumns(schema.Inputs, schema.Outputs),
                    [],
                    !processOptions.ColumnarStoreTablesEnabled(),
                    processOptions.ColumnarStoreTablesEnabled()
            );
    }

    public WarehouseTableSchema CreateTempTableWarehouseSchema(RestResultSchema schema)
    {
        return new WarehouseTableSchema(
                CreateTempTableColumns(schema.Inputs, schema.Outputs),
                [],
                PrimaryKeyIsClustered: true,
                IsColumnStore: false
        );
    }

    public IReadOnlyList<WarehouseTableColumn> CreateResultTableColumns(
            IEnumerable<RestResultInput> inputColumns,
            IEnumerable<RestResultOutput> outputColumns)
    {
        var allOutputs = new List<WarehouseTableColumn>();

        // The Select overload passes each input's position, so key ordinals count inputs, not
        // generated columns.
        allOutputs
                .AddRange(inputColumns
                        .Select(ResultTableColumnsForInput)
                        .Flatten());

        allOutputs
            .AddRange(outputColumns
                .Select(TableColumnForOutput));

        return [.. allOutputs];
    }
    
    private static IReadOnlyList<WarehouseTableColumn> CreateTempTableColumns(IEnumerable<RestResultInput> inputColumns, IEnumerable<RestResultOutput> outputColumns)
    {
        var allOutputs = new List<WarehouseTableColumn>();
        
        allOutputs.AddRange(inputColumns.Select(TempTableColumnForInput));
        allOutputs.AddRange(outputColumns.Select(TableColumnForOutput));

        return [.. allOutputs];
    }

    /// <summary>
    /// For inputs [a (hashed), b], the columns come out as a key with ordinal 0, a's unhashed copy
    /// with no ordinal, and b as a key with ordinal 1.
    /// </summary>
    private static IEnumerable<WarehouseTableColumn> ResultTableColumnsForInput(RestResultInput input, int index)
    {
        yield return new WarehouseTableColumn(
                input.Name,
                input.UseHashedWarehouseColumn ? SqlStringDataType.Md5Hash : input.DataType.ToSqlDataType(),
                IsKey: true,
                IsNullable: false,
                KeyOrdinal: index,
                Collation: null);

        if (input.UseHashedWarehouseColumn)
        {
            // The unhashed copy keeps the original value beside its hash, under a name derived
            // from the input name.
            yield return new WarehouseTableColumn(
                    RestResultSchemaHelper.GetUnhashedColumnName(input.Name),
                    input.DataType.ToSqlDataType(),
                    isPrimaryKey: false,
                    isNullable: true);
        }
    }

    /// <summary>
    /// Temp inputs are plain nullable columns with the unhashed data type, even when the result
    /// table stores them hashed.
    /// </summary>
    private static WarehouseTableColumn TempTableColumnForInput(RestResultInput input)
        => new(input.Name, input.DataType.ToSqlDataType(), isPrimaryKey: false, isNullable: true);
    
    private static WarehouseTableColumn TableColumnForOutput(RestResultOutput output)
        => new(output.Name, output.DataType.ToSqlDataType(), isPrimaryKey: false, isNullable: true);
}
