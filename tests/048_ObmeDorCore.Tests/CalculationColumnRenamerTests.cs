/*
 * Renames column Amount to Total inside a SQL expression calculation. It checks that both the
 * expression and its incremental override condition are rewritten while Status is left alone.
 * Column references come from CalculationExplicitlyUsedColumnProvider over a two-column schema.
 * CalculationColumnRenamer rewrites them with the SQL Server identifier generator, which writes
 * the bracketed [Total].
 */
using System;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.Relational;
using ObmeDor.SqlParser;
using ObmeDor.Warehouse.MsSqlServer;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// A column rename rewritten into a SQL calculation, with the column references the parser finds.
/// </summary>
public class CalculationColumnRenamerTests
{
    [Fact]
    public void A_rename_rewrites_the_expression_and_the_incremental_override_condition()
    {
        var schema = new PipelineTableSchema(new IColumn[]
        {
            new Column(new DisplayName("Status"), new IntegerDataType()),
            new Column(new DisplayName("Amount"), new IntegerDataType()),
        });
        // No other pipelines are referenced, so only the two schema columns can match names in the
        // SQL.
        var columns = new CalculationExplicitlyUsedIExpressionColumnsProviderFactory().Create(schema, Array.Empty<IPipelineReference>());
        var provider = new CalculationExplicitlyUsedColumnProvider(new NoUnparsedPipelinesSqlStatementsParser());
        // SetupAllProperties makes each property keep what is assigned to it, so the renamer's
        // writes can be read back afterwards.
        var calculation = new Mock<IHydratedSqlExpressionCalculationSettings>().SetupAllProperties().Object;
        calculation.Expression = "[Status] + [Amount]";
        calculation.IncrementalOverrideCondition = "[Amount] > 0";
        var renamer = new CalculationColumnRenamer(new ColumnReferenceRenamer(new MsSqlServerIdentifierSqlGenerator()),
            Mock.Of<ICalculationExpressionChangedNotifier>());

        // Both column lists are computed from the original texts before the rename, and the old
        // and new names are passed as DatabaseName.
        renamer.Rename(Mock.Of<IStep>(), calculation, provider.GetReferencedColumns(calculation, columns),
            new DatabaseName("Amount"), new DatabaseName("Total"), provider.GetIncrementalOverrideConditionColumns(calculation, columns));

        // Only the Amount reference changes: "[Status] + [Amount]" becomes "[Status] + [Total]".
        Assert.Equal("[Status] + [Total]", calculation.Expression);
        Assert.Equal("[Total] > 0", calculation.IncrementalOverrideCondition);
    }
}
