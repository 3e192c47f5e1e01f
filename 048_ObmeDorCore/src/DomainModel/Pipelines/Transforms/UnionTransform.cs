/*
 * Builds a UNION ALL query that stacks the current step's rows together with the rows of another
 * pipeline's warehouse table. Both sides get one select column per union mapping, in the same
 * order. Each column comes from its side when mapped, or is a typed literal placeholder otherwise,
 * with explicit casts where a source type differs from the mapped output type. The shared schema
 * transform gives the output schema and fixes each column's target name and type. In incremental
 * mode only the host side reads the incoming query, while the union side still reads the whole
 * warehouse table.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

public class UnionTransform : ITransform
{
    /// <summary>
    /// Supplies the union pipeline, its optional reference and the ordered column mappings.
    /// </summary>
    private readonly IHydratedUnionSettings _settings;
    private readonly UnionSchemaTransform _schemaTransform;

    public UnionTransform(
        IHydratedUnionSettings settings,
        UnionSchemaTransform schemaTransform)
    {
        _settings = settings;
        _schemaTransform = schemaTransform;
    }

    public string ViewNameSuffix => "Union";
    
    /// <summary>
    /// Yields the union pipeline reference only when one is set, and otherwise nothing.
    /// </summary>
    public IEnumerable<IPipelineReference> PipelineReferences
    {
        get
        {
            if (_settings.UnionPipelineReference != null)
                yield return _settings.UnionPipelineReference;
        }
    }
    
    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema) => _schemaTransform.GetSchema(inputSchema);

    public IQuerySql GenerateQuery(
        ITableId sourceTable, 
        IPipeline pipeline,
        IPipelineParametersProvider pipelineParametersProvider, 
        IPipelineTableSchema inputSchema, 
        ActualLoadType actualLoadType, 
        ITableIdGenerator pipelineTableIdGenerator,
        INamedTableIdResolver namedTableIdResolver)
    {
        var hostTable = new QTable(sourceTable);
        // Full load wraps the step's source table, and false skips the lookup-timestamp handling.
        return GenerateQuery(hostTable, inputSchema, pipelineTableIdGenerator, false);
    }

    public IQuerySql? GenerateIncrementalQuery(
        ISelectSource sourceQuery, 
        IPipeline pipeline, 
        IStep step,
        IPipelineParametersProvider pipelineParametersProvider, 
        IPipelineTableSchema inputSchema, 
        ActualLoadType actualLoadType, 
        ITableIdGenerator pipelineTableIdGenerator,
        INamedTableIdResolver namedTableIdResolver)
    {
        return GenerateQuery(sourceQuery, inputSchema, pipelineTableIdGenerator, true);
    }

    private IQuerySql GenerateQuery(
        ISelectSource selectSource, 
        IPipelineTableSchema inputSchema, 
        ITableIdGenerator pipelineTableIdGenerator,
        bool incrementalQuery)
    {
        var unionPipeline = _settings.UnionPipeline;
        
        var unionSchema = unionPipeline.Schema;
        // UNION ALL keeps duplicate rows, so a row present in both sources appears twice in the
        // result.
        var unionQuery = new QUnion(UnionType.UnionAll);

        // The union side is addressed through the generator's warehouse table id for the union
        // pipeline, in full and incremental mode alike.
        var unionId = pipelineTableIdGenerator.CreateWarehouseTableId(unionPipeline);
        var unionSource = new QTable(unionId);

        var (hostSelect, unionSelect) = CreateSelects(selectSource, unionSource, inputSchema, unionSchema);

        // Host select first, union select second; both were built with one column per mapping in
        // the same order, as a union requires.
        unionQuery.AddUnion(hostSelect);
        unionQuery.AddUnion(unionSelect);

        if (incrementalQuery)
        {
            // If it's an incremental query and a Pelvazo_LookupTimestamp does not exist on the source table, we can add it with the PipelineRunQueryBuilder
            if (selectSource is IQuerySql selectQuery && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) == null)
            {
                // Columns are appended to both selects together so their column counts stay equal;
                // adding only the host column would misalign the union.
                selectQuery.Columns
                    .FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp")
                    .Do(c =>
                    {
                        // The source table gets the Pelvazo_LookupTimestamp column via the column match
                        hostSelect.AddColumn(new QColumn(c.ColumnName) { Table = selectSource});
                        // The union table won't have the Pelvazo_LookupTimestamp, so we add it as an empty value.
                        var emptyLookupTimestampColumn = new QExpressionColumn(new QLiteral(SqlDateTimeDataType.Utc), "Pelvazo_LookupTimestamp")
                        {
                            DataType = SqlDateTimeDataType.Utc, 
                            ExplicitCast = true
                        };
                        unionSelect.AddColumn(emptyLookupTimestampColumn);
                    });
            }
        }
        
        return unionQuery;
    }
    
    public bool SupportsIncrementalQuery => true;

    private (QSelect HostSelect, QSelect UnionSelect) CreateSelects(
        ISelectSource hostTable, 
        ISelectSource unionTable, 
        IPipelineTableSchema inputSchema,
        IPipelineTableSchema unionSchema)
    {
        var hostSelect = new QSelect(hostTable);
        var unionSelect = new QSelect(unionTable);

        // Each mapping adds exactly one column to each select, keeping the two column lists
        // aligned by position.
        foreach (var mapping in _settings.ColumnSettings)
        {
            // Null for union-side-only mappings, which have no host column, so the host side gets
            // a placeholder.
            var hostColumn =
                mapping.Match(
                    bothSideUnionMapping => bothSideUnionMapping.GetInputColumn(inputSchema),
                    hostSideOnlyUnionMapping => hostSideOnlyUnionMapping.GetInputColumn(inputSchema),
                    _ => null
                );

            // The mapped column gives the output name and type that both sides are aliased and
            // cast to. For example, a both-side mapping with no union type starts from the string
            // default and is combined with the host column's type.
            var unionColumn = UnionSchemaTransform.GenerateMappedColumn(inputSchema, mapping);

            var hostQueryColumn = CreateQueryColumnFromMapping(hostColumn, unionColumn, hostTable);
            hostSelect.AddColumn(hostQueryColumn);

            // Host-only mappings give null here, so the union side gets a placeholder for that
            // column.
            var unionQueryColumn = CreateQueryColumnFromMapping(
                mapping.Match(
                    bothSideUnionMapping => bothSideUnionMapping.GetUnionColumn(unionSchema),
                    _ => null,
                    unionSideOnlyMapping => unionSideOnlyMapping.GetUnionColumn(unionSchema)
                ),
                unionColumn,
                unionTable);

            unionSelect.AddColumn(unionQueryColumn);
        }

        return (hostSelect, unionSelect);
    }

    private static QColumnBase CreateQueryColumnFromMapping(IColumn? sourceColumn, IColumn mappedColumn, ISelectSource table)
    {
        // A missing side becomes a literal of the mapped type, explicitly cast and named after the
        // mapped column, so both selects still line up.
        if (sourceColumn == null)
        {
            return new QExpressionColumn(new QLiteral(mappedColumn.DataType.ToSqlDataType()), mappedColumn.Name.Database)
            {
                DataType = mappedColumn.DataType.ToSqlDataType(),
                ExplicitCast = true
            };   
        }

        // Reads the source column by its database name and aliases it to the mapped column's
        // database name.
        var column = new QColumn(sourceColumn.Name.Database, mappedColumn.Name.Database) { Table = table };

        // Differing types get an explicit cast unless the less-casting switch is on and the data
        // type reports it can be implicitly cast to the target.
        if (sourceColumn.DataType != mappedColumn.DataType && !IsSafeImplicitCast(sourceColumn, mappedColumn))
        {
            // A record copy, so the cast settings go on a new column and the uncast one is left as
            // built.
            var castColumn = column with { };
            castColumn.DataType = mappedColumn.DataType.ToSqlDataType();
            castColumn.ExplicitCast = true;
            
            return castColumn;
        }

        return column;
    }

    private static bool IsSafeImplicitCast(IColumn input, IColumn mappedColumn)
    {
        // Both conditions are needed: with the switch off, every type difference is cast
        // explicitly.
        return ModellerCoreSwitch.LessSqlCasting.Enabled 
               && input.DataType.CanImplicitCastSafelyTo(mappedColumn.DataType);
    }
}
