/*
 * Turns the source tables and columns held by the host proxy context into table dependency DTOs,
 * one for each table. GetTableDependencies reads the context once per call and maps each table
 * through ToDataSourceApi. ToDataSourceApi converts every column's data type through the injected
 * converter and builds the table id through GetDataSourceTables and CreateTableId. All of the work
 * runs synchronously, and the result comes back as an already completed task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using TableId = Pelvazo.DataSourceProcess.Host.Api.Dto.TableId;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.Proxy;

/// <summary>
/// The schema dependencies proxy provides the source tables and their columns of the host proxy context as table dependencies.
/// </summary>
public class SchemaDependenciesProxy : ISchemaDependenciesProxy
{
    private readonly IDataSourceHostProxyContext hostProxyContext;
    private readonly IDataTypeConverter dataTypeConverter;

    public SchemaDependenciesProxy(IDataSourceHostProxyContext hostProxyContext, IDataTypeConverter dataTypeConverter)
    {
        this.hostProxyContext = hostProxyContext;
        this.dataTypeConverter = dataTypeConverter;
    }

    /// <inheritdoc />
    public Task<IReadOnlyList<TableDependency>> GetTableDependencies(CancellationToken cancellationToken)
    {
        // A null result from the context throws NoTablesAndColumnsException synchronously, before
        // any task exists, while an empty collection yields an empty array; the cancellation token
        // is never consulted.
        var tablesAndColumns = hostProxyContext.GetTablesAndColumns();
        return tablesAndColumns == null
            ? throw new NoTablesAndColumnsException()
            : Task.FromResult<IReadOnlyList<TableDependency>>(tablesAndColumns.Select(ToDataSourceApi).ToArray());
    }

    private TableDependency ToDataSourceApi(TableAndColumns tableAndColumns)
    {
        // Each column is copied field by field in its original order, and ToArray makes the data
        // type conversion run here, once for each column.
        var sourceColumns = tableAndColumns.Columns.Select(c => new SourceColumn
        {
            Name = c.Name,
            Description = c.Description,
            IsRequired = c.IsRequired,
            Caption = c.Caption,
            DataType = dataTypeConverter.ToSerializationModel(c.DataType),
            IsKey = c.IsKey,
        }).ToArray();

        // The table id is first turned into a SourceTableId by ToSource, and only its Schema and
        // Table strings are copied into the DTO's TableId.
        return new TableDependency
        {
            DataSourceTable = GetDataSourceTables(tableAndColumns.TableId.ToSource()),
            SourceColumns = sourceColumns
        };
    }

    private static DataSourceTable GetDataSourceTables(SourceTableId sourceTableId) =>
        new()
        {
            TableId = CreateTableId(sourceTableId.Schema, sourceTableId.Table)
        };

    private static TableId CreateTableId(string schema, string table) =>
        new()
        {
            Schema = schema,
            Table = table
        };
}
