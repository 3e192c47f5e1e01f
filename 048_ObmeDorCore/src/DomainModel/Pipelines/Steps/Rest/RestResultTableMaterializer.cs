using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

/// <summary>
/// Fills the result table of a REST step. The result table keeps earlier answers keyed by the
/// inputs (see <see cref="RestWarehouseResultTableSchemaGenerator"/>), so only the distinct input
/// values of the step's input that have no row yet are sent to the endpoint; the answers go through
/// a temp table into the result table, hashing the inputs the result table stores hashed.
/// </summary>
[InstancePerDependency(As = [typeof(IRestResultTableMaterializer)])]
public class RestResultTableMaterializer : IRestResultTableMaterializer
{
    private readonly IPipelineWarehouseTableIds pipelineWarehouseTableIds;
    private readonly IProcessTableIdGenerator processTableIdGenerator;
    private readonly IRestSchemaProvider restSchemaProvider;
    private readonly IRestWarehouseResultTableSchemaGenerator restWarehouseResultTableSchemaGenerator;
    private readonly IRestClient restClient;

    public RestResultTableMaterializer(IPipelineWarehouseTableIds pipelineWarehouseTableIds,
                                       IProcessTableIdGenerator processTableIdGenerator,
                                       IRestSchemaProvider restSchemaProvider,
                                       IRestWarehouseResultTableSchemaGenerator restWarehouseResultTableSchemaGenerator,
                                       IRestClient restClient)
    {
        this.pipelineWarehouseTableIds = pipelineWarehouseTableIds;
        this.processTableIdGenerator = processTableIdGenerator;
        this.restSchemaProvider = restSchemaProvider;
        this.restWarehouseResultTableSchemaGenerator = restWarehouseResultTableSchemaGenerator;
        this.restClient = restClient;
    }

    public void Materialize(IPipeline pipeline,
                            IRestStep restStep,
                            MaterializeInfo materializeInfo,
                            IWarehouseCommandExecutor executor,
                            ILogger logger,
                            CancellationToken cancellationToken)
    {
        var settings = restStep.RestSettings;
        var resultTableId = processTableIdGenerator.CreateRestResultTableId(settings);
        var schema = restSchemaProvider.GetResultTableSchema(settings);
        var inputs = restSchemaProvider.GetMappedInputs(settings).Resolve(restStep.InputSchema).ToList();

        var newInputs = executor.ExecuteTableQuery(
            SelectInputsWithoutResults(pipelineWarehouseTableIds.GetPreviousStepTableId(pipeline, restStep), resultTableId, inputs),
            cancellationToken);

        // The endpoint answers first, so a failing call leaves the result table as it was.
        var results = restClient.FetchRestResults(newInputs, settings, logger, cancellationToken);

        var tempTableId = new RestResultTempTableId(resultTableId.PhysicalName);
        try
        {
            executor.CreateOrRecreateTable(tempTableId, restWarehouseResultTableSchemaGenerator.CreateTempTableWarehouseSchema(schema), logger, cancellationToken);
            executor.PopulateTable(tempTableId, results, materializeInfo, logger, cancellationToken);
            executor.ExecuteNonQuery([new QInsertFromSelect(resultTableId, SelectResultsFromTemp(tempTableId, schema))], cancellationToken);
        }
        finally
        {
            executor.DropTable(tempTableId, cancellationToken);
        }
    }

    /// <summary>
    /// SELECT DISTINCT the mapped input columns (named as the result inputs) of the rows whose
    /// inputs are all set and have no row in the result table yet.
    /// </summary>
    internal static QSelect SelectInputsWithoutResults(ITableId stepInputTableId, ITableId resultTableId, IReadOnlyList<ResolvedRestInputMapping> inputs)
    {
        var stepInput = new QTable(stepInputTableId, "StepInput");
        var resultTable = new QTable(resultTableId, "RestResults");

        var select = new QSelect(stepInput) { SelectType = QSelectType.Distinct };
        select.AddColumns(inputs.Select(i => new QColumn(i.StepInputColumn.Name.Database.Value, i.ResultInputColumn.Name) { Table = stepInput }));

        var join = new QJoin(resultTable, QJoinType.LeftOuter);
        inputs.Select(i => JoinConstraint(i, stepInput, resultTable)).ForEach(join.AddConstraint);
        select.AddJoinStatement(join);

        // The result table's input columns are its non-null key.
        inputs.ForEach(i => select.AddConstraint(new QNullConstraint(new QColumn(i.StepInputColumn.Name.Database.Value) { Table = stepInput }, NullConstraintOperator.IsNotNull)));
        inputs.Take(1).ForEach(i => select.AddConstraint(new QNullConstraint(new QColumn(i.ResultInputColumn.Name) { Table = resultTable }, NullConstraintOperator.IsNull)));

        return select;
    }

    private static QTwoExpressionConstraint JoinConstraint(ResolvedRestInputMapping input, QTable stepInput, QTable resultTable)
    {
        var stepColumn = new QColumn(input.StepInputColumn.Name.Database.Value) { Table = stepInput };
        IExpression stepExpression = input.ResultInputColumn.UseHashedWarehouseColumn ? new QHash(stepColumn) : stepColumn;
        return new QTwoExpressionConstraint(stepExpression, ConstraintOperator.IsEqualTo, new QColumn(input.ResultInputColumn.Name) { Table = resultTable });
    }

    /// <summary>
    /// The temp table's columns in the result table's order: each input (its hash, and the value
    /// as the unhashed column, when the result table stores it hashed), then the outputs.
    /// </summary>
    internal static QSelect SelectResultsFromTemp(ITableId tempTableId, RestResultSchema schema)
    {
        var temp = new QTable(tempTableId, "RestResponses");
        var select = new QSelect(temp);

        foreach (var input in schema.Inputs)
        {
            var column = new QColumn(input.Name) { Table = temp };
            if (input.UseHashedWarehouseColumn)
            {
                select.AddColumn(new QExpressionColumn(new QHash(column), input.Name));
                select.AddColumn(new QColumn(input.Name, RestResultSchemaHelper.GetUnhashedColumnName(input.Name)) { Table = temp });
            }
            else
            {
                select.AddColumn(column);
            }
        }

        select.AddColumns(schema.Outputs.Select(o => new QColumn(o.Name) { Table = temp }));
        return select;
    }
}
