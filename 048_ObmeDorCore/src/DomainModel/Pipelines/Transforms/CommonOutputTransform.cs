/*
 * Builds the SQL select for a common-output step, taking the mapped and unmapped column lists from
 * the schema transform it wraps. Full and incremental loads both go through one private
 * GenerateQuery. A full load wraps the source table in a QTable; an incremental load selects from
 * the query it is given. The select list holds mapped columns, then typed NULL columns for
 * unmapped settings, then untouched passthrough columns. An incremental query over a query source
 * may also carry a lookup timestamp column forward.
 */
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

public class CommonOutputTransform : ITransform
{
    private CommonOutputSchemaTransform _commonOutputSchemaTransform;

    public CommonOutputTransform(CommonOutputSchemaTransform commonOutputSchemaTransform)
    {
        this._commonOutputSchemaTransform = commonOutputSchemaTransform;
    }

    public string ViewNameSuffix => "CDM";

    /// <summary>
    /// This transform refers to no other pipelines.
    /// </summary>
    public IEnumerable<IPipelineReference> PipelineReferences => [];

    public IQuerySql GenerateQuery(
        ITableId sourceTable,
        IPipeline pipeline,
        IPipelineParametersProvider pipelineParametersProvider,
        IPipelineTableSchema inputSchema,
        ActualLoadType actualLoadType,
        ITableIdGenerator pipelineTableIdGenerator,
        INamedTableIdResolver namedTableIdResolver)
    {
        var selectSource = new QTable(sourceTable);
        // A QTable source is not an IQuerySql, so the timestamp carry-over below never applies
        // here, whatever the flag.
        return GenerateQuery(selectSource, inputSchema, false);
    }

    public IQuerySql GenerateIncrementalQuery(
        ISelectSource sourceQuery,
        IPipeline pipeline,
        IStep step,
        IPipelineParametersProvider pipelineParametersProvider,
        IPipelineTableSchema inputSchema,
        ActualLoadType actualLoadType,
        ITableIdGenerator pipelineTableIdGenerator,
        INamedTableIdResolver namedTableIdResolver)
    => GenerateQuery(sourceQuery, inputSchema, true);

    public bool SupportsIncrementalQuery => true;

    private IQuerySql GenerateQuery(ISelectSource selectSource, IPipelineTableSchema inputSchema, bool incrementalQuery)
    {
        var query = new QSelect(selectSource);
        query.AddColumns(
            _commonOutputSchemaTransform.MappedOutputColumns(inputSchema)
            .Select(c => CreateQColumnForMappedColumn(c, inputSchema, selectSource))
        );
        query.AddColumns(
            _commonOutputSchemaTransform.UnmappedOutputColumns(inputSchema)
            .Select(CreateQColumnForUnmappedColumn)
        );
        query.AddColumns(
            PassthroughColumns(inputSchema)
            .Select(c => CreateQColumnForPassthrough(c, selectSource))
        );
        // Only an incremental query whose source is itself a query can expose columns outside the
        // input schema, so only then is the source's column list inspected.
        if (incrementalQuery && selectSource is IQuerySql selectSourceQuery)
        {
            // When the input schema already has this column, the passthrough columns select it.
            // Otherwise it is copied from the source query if that query has it, and skipped if it
            // does not.
            if (inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) is null)
            {
                selectSourceQuery.Columns.FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp").Do(
                    c => query.AddColumn(new QColumn(c.ColumnName) { Table = selectSource })
                );
            }
        }
        return query;
    }

    private IEnumerable<IColumn> PassthroughColumns(IPipelineTableSchema inputSchema)
    {
        IReadOnlyList<MappedCommonOutputColumnSetting> mappedOutputColumns = _commonOutputSchemaTransform.MappedOutputColumns(inputSchema);
        // Keeps only the input columns that no mapped setting targets by id; these are selected by
        // their own database name with no alias.
        return from c in inputSchema.Columns
               where mappedOutputColumns.None(m => m.OutputColumnId == c.Id)
               select c;
    }

    private static QExpressionColumn CreateQColumnForUnmappedColumn(UnmappedCommonOutputColumnSetting setting)
    {
        // An unmapped column has no source column, so it is filled with a NULL literal of the
        // setting's SQL type. The explicit cast fixes the column's type in the result.
        var expression = new QLiteral(setting.DataType.ToSqlDataType(), null);
        var sqlColumn = new QExpressionColumn(expression, setting.Name.Database)
        {
            DataType = setting.DataType.ToSqlDataType(),
            ExplicitCast = true
        };
        return sqlColumn;
    }

    // see: https://learn.microsoft.com/en-us/sql/t-sql/data-types/data-type-conversion-database-engine
    private static QColumn CreateQColumnForMappedColumn(MappedCommonOutputColumnSetting setting, IPipelineTableSchema inputSchema, ISelectSource selectSource)
    {
        // The setting's OutputColumnId is looked up in the input schema, so it names the input
        // column being read. The result is aliased to the setting's database name.
        IColumn column = inputSchema[setting.OutputColumnId];
        // This uncast column is returned as is unless a cast is needed. The with expression then
        // copies it with the target SQL type and ExplicitCast set.
        var sqlColumn = new QColumn(column.Name.Database, setting.Name.Database)
        {
            Table = selectSource,
        };
        // only add a cast when the data types differ and the implicit conversion is not safe
        return column.DataType != setting.DataType && !IsSafeImplicitCast(column, setting)
            ? sqlColumn with
            {
                DataType = setting.DataType.ToSqlDataType(),
                ExplicitCast = true
            }
            : sqlColumn;
    }

    /// <summary>
    /// Decided entirely by the input data type's CanImplicitCastSafelyTo for the setting's data
    /// type.
    /// </summary>
    private static bool IsSafeImplicitCast(IColumn input, MappedCommonOutputColumnSetting setting)
        => input.DataType.CanImplicitCastSafelyTo(setting.DataType);

    private static QColumn CreateQColumnForPassthrough(IColumn column, ISelectSource selectSource)
        => new QColumn(column.Name.Database) { Table = selectSource };

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
    {
        // The schema comes from the wrapped schema transform, so the query and the schema share
        // one view of the settings.
        return _commonOutputSchemaTransform.GetSchema(inputSchema);
    }
}
