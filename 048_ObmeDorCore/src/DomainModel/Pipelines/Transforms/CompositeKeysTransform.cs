/*
 * Appends composite key columns to a pipeline table, both in its schema and in the generated
 * select. GetSchema and the shared private GenerateQuery ask the provider for keys with the same
 * arguments, so both add the same keys after the input columns. When the provider yields none, the
 * schema is returned unchanged and no query is produced. The full and incremental entry points
 * differ only in their select source and in whether the lookup timestamp is carried through.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlParser;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

/// <summary>
/// Registered with Autofac as ICompositeKeysTransform, with a new instance created for each
/// dependency.
/// </summary>
[InstancePerDependency(As = new[] { typeof(ICompositeKeysTransform) })]
public class CompositeKeysTransform : ICompositeKeysTransform
{
    private readonly ICompositeKeysProvider _compositeKeysProvider;

    public CompositeKeysTransform(ICompositeKeysProvider compositeKeysProvider)
    {
        _compositeKeysProvider = compositeKeysProvider;
    }

    public IQuerySql? GenerateQuery(
        IPipeline pipeline,
        IPipelineTableSchema inputSchema,
        ITableId sourceTable
    )
    {
        // Wraps the table id in a QTable so the full and incremental paths share one select
        // builder.
        return GenerateQuery(new QTable(sourceTable), pipeline, inputSchema, false);
    }

    public IQuerySql? GenerateIncrementalQuery(
        ISelectSource sourceQuery,
        IPipeline pipeline,
        IPipelineTableSchema inputSchema
    )
    {
        return GenerateQuery(sourceQuery, pipeline, inputSchema, true);
    }

    public IPipelineTableSchema GetSchema(IPipeline pipeline, IPipelineTableSchema inputSchema)
    {
        // If there are no composite keys, we make no changes to the schema
        var compositeKeys = _compositeKeysProvider.GetCompositeKeys(pipeline, inputSchema, false).NullIfEmpty();
        if (compositeKeys == null)
        {
            return inputSchema;
        }

        var compositeKeyColumns = compositeKeys.Select(CreateCompositeKeyColumn);

        return new PipelineTableSchema(inputSchema.Columns.Concat(compositeKeyColumns));
    }

    private IQuerySql? GenerateQuery(ISelectSource selectSource, IPipeline pipeline, IPipelineTableSchema inputSchema, bool incrementalQuery)
    {
        // If there are no composite keys, we make no changes to the query
        var compositeKeys = _compositeKeysProvider.GetCompositeKeys(pipeline, inputSchema, false).NullIfEmpty();
        if (compositeKeys == null)
        {
            return null;
        }
        
        // QUERY SELECT
        var query = new QSelect(selectSource);
        // Input columns come first, by database name with the schema's types, then one expression
        // column per key, matching the column order GetSchema produces.
        query.AddColumns(inputSchema.Columns.Select(c => CreateQColumn(c, selectSource)));
        query.AddColumns(compositeKeys.Select(key => CreateQColumn(key, selectSource)));

        // Only a source that is itself a query can expose the timestamp. If the input schema
        // already has it, it was selected above, and adding it again would duplicate the column.
        if (incrementalQuery && selectSource is IQuerySql sql && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) is null)
        {
            // the timestamp is included for subsequent incremental transforms
            sql.Columns.FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp").Do(c => query.AddColumn(new QColumn(c.ColumnName) { Table = selectSource }));
        }
        
        return query;
    }
    
    private static IColumn CreateCompositeKeyColumn(CompositeKey key)
    {
        return new Column(new DisplayName(key.ColumnName), CompositeKeyHelper.CompositeKeyDataType);
    }
    
    private static QColumn CreateQColumn(IColumn column, ISelectSource table)
    {
        return new QColumn(column.Name.Database) { DataType = column.DataType.ToSqlDataType(), Table = table };
    }
    
    private static QExpressionColumn CreateQColumn(CompositeKey key, ISelectSource table)
    {
        var expression = CompositeKeyHelper.CreateColumnExpression(table, key);
        
        return new QExpressionColumn(expression, key.ColumnName) { DataType = CompositeKeyHelper.CompositeKeyDataType.ToSqlDataType() };
    }
}
