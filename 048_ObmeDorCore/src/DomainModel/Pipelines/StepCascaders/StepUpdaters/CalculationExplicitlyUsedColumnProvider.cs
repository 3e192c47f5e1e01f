/*
 * Finds the columns that a calculation's SQL texts explicitly use by parsing each text and handing
 * the parse result to the caller's ExplicitlyUsedIExpressionColumnsProvider. These lists feed
 * CalculationColumnRenamer.Rename as the referenced and override-condition columns. A SQL
 * expression calculation is read through two entry points, one for its expression and one for its
 * incremental override condition, because each list must hold positions in its own text. A
 * template calculation walks its settings, parsing expression settings and descending through
 * array groups. A text for which the parser returns null contributes no columns.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.SqlParser;
using ObmeDor.SqlParser.Visitors;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;

public class CalculationExplicitlyUsedColumnProvider
{
    /// <summary>
    /// Parses SQL expression text; a null result is treated as a text with no columns.
    /// </summary>
    private readonly NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser;

    public CalculationExplicitlyUsedColumnProvider(NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser)
    {
        this.noUnparsedPipelinesSqlStatementsParser = noUnparsedPipelinesSqlStatementsParser;
    }

    public IReadOnlyList<ExplicitlyUsedColumn> GetReferencedColumns(
        IHydratedSqlExpressionCalculationSettings calculation,
        ExplicitlyUsedIExpressionColumnsProvider explicitlyUsedExpressionColumnsProvider
        )
    {
        // Unlike the override condition, the expression goes to the parser without an empty check.
        var expression = this.noUnparsedPipelinesSqlStatementsParser.ParseExpression(calculation.Expression);
        if (expression == null)
            return System.Array.Empty<ExplicitlyUsedColumn>();
        var columns = explicitlyUsedExpressionColumnsProvider.GetExplicitlyUsedColumns(expression);
        return columns;
    }

    /// <summary>
    /// The columns of the incremental override condition, at positions in the condition's own text.
    /// </summary>
    public IReadOnlyList<ExplicitlyUsedColumn> GetIncrementalOverrideConditionColumns(
        IHydratedSqlExpressionCalculationSettings calculation,
        ExplicitlyUsedIExpressionColumnsProvider explicitlyUsedExpressionColumnsProvider
        )
    {
        // A null or empty condition is never parsed and gives an empty list, so Rename has nothing
        // to rewrite in the condition.
        var expression = string.IsNullOrEmpty(calculation.IncrementalOverrideCondition)
            ? null
            : this.noUnparsedPipelinesSqlStatementsParser.ParseExpression(calculation.IncrementalOverrideCondition);
        if (expression == null)
            return System.Array.Empty<ExplicitlyUsedColumn>();
        return explicitlyUsedExpressionColumnsProvider.GetExplicitlyUsedColumns(expression);
    }

    public IReadOnlyList<ExplicitlyUsedColumn> GetReferencedColumns(
        IHydratedCalculationTemplateSettings calculation,
        ExplicitlyUsedIExpressionColumnsProvider explicitlyUsedExpressionColumnsProvider
        )
    {
        // ToList runs the lazy sequences built by AddFoundColumns and the array branch at this
        // point, so every expression setting is parsed once, now. The result joins columns from
        // all settings, and each column's position is an offset into the text of the setting it
        // came from.
        var results = calculation.Settings.SelectMany(s =>
            AddFoundColumns(explicitlyUsedExpressionColumnsProvider, s)).ToList();
        return results;
    }

    private IReadOnlyList<ExplicitlyUsedColumn> GetReferenceColumnsFromExpression(
        IHydratedCalculationTemplateExpressionSetting setting,
        ExplicitlyUsedIExpressionColumnsProvider explicitlyUsedExpressionColumnsProvider
    )
    {
        var expression = this.noUnparsedPipelinesSqlStatementsParser.ParseExpression(setting.Expression);
        if (expression == null)
            return System.Array.Empty<ExplicitlyUsedColumn>();
        var columns = explicitlyUsedExpressionColumnsProvider.GetExplicitlyUsedColumns(expression);
        return columns;
    }

    private IEnumerable<ExplicitlyUsedColumn> GetReferenceColumnsFromArray(
        IHydratedCalculationTemplateArraySetting setting,
        ExplicitlyUsedIExpressionColumnsProvider explicitlyUsedExpressionColumnsProvider
    )
    {
        // Stays lazy; groups and their settings are only walked when the outer ToList enumerates.
        IEnumerable<ExplicitlyUsedColumn> columns = setting.Groups.SelectMany(g =>
            g.SelectMany(s =>
                AddFoundColumns(explicitlyUsedExpressionColumnsProvider, s)));
        return columns;
    }

    private IEnumerable<ExplicitlyUsedColumn> AddFoundColumns(
        ExplicitlyUsedIExpressionColumnsProvider explicitlyUsedExpressionColumnsProvider,
        IHydratedCalculationTemplateSetting setting)
    {
        // Of the five kinds, only expression and array settings can yield columns; the array
        // branch recurses back into AddFoundColumns, so nested arrays are read at any depth.
        return setting.Match<IEnumerable<ExplicitlyUsedColumn>>(
            expression =>
            {
                return GetReferenceColumnsFromExpression(expression, explicitlyUsedExpressionColumnsProvider);
            },
            parameter =>
            System.Array.Empty<ExplicitlyUsedColumn>(),
            column =>
            System.Array.Empty<ExplicitlyUsedColumn>(),
            @enum =>
            System.Array.Empty<ExplicitlyUsedColumn>(),
            array =>
            {
                return GetReferenceColumnsFromArray(array, explicitlyUsedExpressionColumnsProvider);
            });
    }
}
