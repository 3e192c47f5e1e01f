/*
 * Builds the column provider used on calculation texts. The schema as it stands before the
 * calculation is exposed as columns of the table named by InTableName, and a table name provider
 * and a table columns provider are built from the tokens together with that schema. The result
 * combines a column-name-node provider, which also accepts "@INALIAS" as a table name, with a
 * source-columns provider. A new set of these objects is built on each Create call.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.DomainModel.Validation.Transform;
using ObmeDor.SqlParser.Visitors;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;

public class CalculationExplicitlyUsedIExpressionColumnsProviderFactory
{
    /// <summary>
    /// Used both as the table that the available columns belong to and as one of the names the
    /// column-name-node provider accepts.
    /// </summary>
    private const string InTableName = "@IN";

    public ExplicitlyUsedIExpressionColumnsProvider Create(
        IPipelineTableSchema preCalculationSchema,
        IReadOnlyList<IPipelineReference> tokens
    )
    {
        var columnsAvailableForCalculation = ColumnsAvailableForCalculation(preCalculationSchema);
        ITableNameProvider tableNameProvider = new TableNameProvider(tokens);
        ITableColumnsProvider tableColumnsProvider =
            new TableColumnsProvider(tokens, preCalculationSchema, tableNameProvider);
        var explicitlyUsedExpressionColumnsProvider =
            new ExplicitlyUsedIExpressionColumnsProvider(
                new ColumnNameNodeExplicitlyUsedColumnProvider(InTableName, new[] { InTableName, "@INALIAS" },
                    tableNameProvider, columnsAvailableForCalculation
                    ),
                new ExplicitlyUsedSourceColumnsProvider(InTableName, tableNameProvider, tableColumnsProvider)
                );
        return explicitlyUsedExpressionColumnsProvider;
    }

    private static IReadOnlyList<IQueryColumn> ColumnsAvailableForCalculation(IPipelineTableSchema preCalculationSchema)
    {
        // Each schema column's database name becomes a query column of @IN; the list is
        // materialized once per Create call.
        return preCalculationSchema.Columns.Select(c => new QueryColumn(c.Name.Database, InTableName)).ToList();
    }
}
