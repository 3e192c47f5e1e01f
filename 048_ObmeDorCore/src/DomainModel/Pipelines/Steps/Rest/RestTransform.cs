/*
 * Builds the SQL select that adds cached REST results to a pipeline step's rows. Both public entry
 * points lead into one private GenerateQuery. A full load wraps the source table in a QTable, and
 * an incremental load builds on the previous query. The select takes every input column and
 * inner-joins the result table on the mapped inputs. It then adds each mapped output under the
 * step's own output column name. Schema computation is passed to the injected schema transform and
 * does not read the query.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.Primitives;
using QColumn = ObmeDor.SqlGraph.QColumn;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

public class RestTransform(RestSettings restSettings, RestSchemaTransform schemaTransform, IRestSchemaProvider restSchemaProvider) : ITransform
{
    public IQuerySql GenerateQuery(ITableId sourceTable, IPipeline pipeline, IPipelineParametersProvider pipelineParametersProvider, IPipelineTableSchema inputSchema, ActualLoadType actualLoadType, ITableIdGenerator pipelineTableIdGenerator, INamedTableIdResolver namedTableIdResolver)
    {
        return GenerateQuery(new QTable(sourceTable), pipeline, inputSchema, pipelineTableIdGenerator, false);
    }
    
    public IQuerySql GenerateIncrementalQuery(ISelectSource sourceQuery, IPipeline pipeline, IStep step, IPipelineParametersProvider pipelineParametersProvider, IPipelineTableSchema inputSchema, ActualLoadType actualLoadType, ITableIdGenerator pipelineTableIdGenerator, INamedTableIdResolver namedTableIdResolver)
    {
        return GenerateQuery(sourceQuery, pipeline, inputSchema, pipelineTableIdGenerator, true);
    }

    public bool SupportsIncrementalQuery => true;

    /// <summary>
    /// Returns null when the settings map no outputs, so no select or join is built.
    /// </summary>
    private IQuerySql? GenerateQuery(ISelectSource selectSource, IPipeline pipeline, IPipelineTableSchema inputSchema, ITableIdGenerator pipelineTableIdGenerator, bool incrementalQuery)
    {
        var mappedOutputs = restSchemaProvider.GetMappedOutputs(restSettings);
        
        if(mappedOutputs.None())
        {
            return null;
        }
        
        var query = new QSelect(selectSource);
        
        // include all columns from the source query before joining
        query.AddColumns(inputSchema.Columns.Select(c => new QColumn(c.Name.Database.Value) { Table = selectSource}));
        
        // Table and join
        var resultTableId = pipelineTableIdGenerator.CreateRestResultTableId(pipeline, restSettings);
        
        // The fixed alias gives the join constraints and output columns one stable name for the
        // result table.
        var resultTable = new QTable(resultTableId) { ExplicitAlias = "RestResults" };

        // Because the join is inner, a source row without a matching result row is dropped from
        // the output.
        var joins = JoinTables(selectSource, resultTable, inputSchema);
        query.AddJoinStatement(joins);

        // now add all mapped columns from the rest table
        query.AddColumns(mappedOutputs.Select(output => new QColumn(output.ResultOutputColumn.Name)
        {
            Alias = output.StepOutputColumn.Name.Database,
            Table = resultTable
        }));
        
        // The schema check stops a second copy of the timestamp column, since any column in the
        // input schema was already selected above. The check applies only to incremental loads
        // whose source is itself a query.
        if(incrementalQuery && selectSource is IQuerySql previousQuery && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) == null)
        {
            // if the previous query has a Pelvazo_LookupTimestamp column, we need to carry that forward
            previousQuery.Columns.FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp")
                .Do(c =>
                {
                    query.AddColumn(new QColumn(c.ColumnName)
                    {
                        Table = selectSource,
                    });
                });
        }
        
        return query;
    }

    private QJoin JoinTables(ISelectSource selectSource, QTable resultTable, IPipelineTableSchema inputSchema)
    {
        var join = new QJoin(resultTable, QJoinType.Inner);

        // Resolving against the input schema pairs each REST result input with the actual source
        // column it reads from.
        var resolvedMappings = restSchemaProvider.GetMappedInputs(restSettings).Resolve(inputSchema);
        
        // Each resolved mapping adds one equality constraint to the same join.
        resolvedMappings.Select(mapping => CreateJoinConstraint(mapping, selectSource, resultTable)).ForEach(join.AddConstraint);
        
        return join;
    }

    private static QTwoExpressionConstraint CreateJoinConstraint(ResolvedRestInputMapping mapping, ISelectSource selectSource, QTable resultTable)
    {
        var (resultInput, column) = mapping;

        var joinTarget = new QColumn(column.Name.Database)
        {
            Table = selectSource
        };
        
        var joinColumn = new QColumn(resultInput.Name)
        {
            Table = resultTable
        };

        // A hashed result input stores its key as a hash, so the source value is hashed before the
        // comparison. For example, a hashed "text" input gives QHash(source.text) =
        // RestResults.text.
        IExpression? targetExpression = resultInput.UseHashedWarehouseColumn ? new QHash(joinTarget) : joinTarget;
        
        return new QTwoExpressionConstraint(targetExpression, ConstraintOperator.IsEqualTo, joinColumn);
    }

    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
    {
        return schemaTransform.GetSchema(inputSchema);
    }

    public IEnumerable<IPipelineReference> PipelineReferences => [];
    public string ViewNameSuffix => "Rest";
}
