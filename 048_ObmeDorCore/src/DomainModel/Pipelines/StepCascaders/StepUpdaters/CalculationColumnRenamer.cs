/*
 * Renames one column inside a calculation's stored SQL text and raises a change notification for
 * the step when any text was changed. Rename dispatches on the calculation kind: a SQL expression
 * rewrites both its expression and its incremental override condition, a template walks its
 * settings and recurses into array groups, and the remaining kind is left alone. Each rewrite is
 * delegated to the injected column reference renamer. A text is written back only when the
 * returned string differs from the one read, so each helper reports whether it changed anything.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.SqlParser.Visitors;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;

public class CalculationColumnRenamer : ICalculationColumnRenamer
{
    /// <summary>
    /// Does the positional text rewriting; every text in a calculation goes through it together
    /// with the column list found for that text.
    /// </summary>
    private readonly IColumnReferenceRenamer columnReferenceRenamer;

    /// <summary>
    /// Told once per Rename call, with the step and the calculation's output column id, and only
    /// after at least one text changed.
    /// </summary>
    private readonly ICalculationExpressionChangedNotifier eventRaiser;

    public CalculationColumnRenamer(
        IColumnReferenceRenamer columnReferenceRenamer,
        ICalculationExpressionChangedNotifier eventRaiser)
    {
        this.columnReferenceRenamer = columnReferenceRenamer;
        this.eventRaiser = eventRaiser;
    }

    /// <summary>
    /// The referenced columns must have been found in the same text being rewritten, because their
    /// positions are offsets into that string: those of the incremental override condition come
    /// separately.
    /// </summary>
    public void Rename(
        IStep step,
        IHydratedCalculationSettings calculation,
        IReadOnlyList<ExplicitlyUsedColumn> referencedColumns,
        DatabaseName oldColumn,
        DatabaseName newColumn,
        IReadOnlyList<ExplicitlyUsedColumn>? overrideConditionColumns = null)
    {
        // Match picks one of three lambdas by calculation kind; the second kind has no text
        // rewritten here and yields false, so it never raises the notification.
        if (calculation.Match(
                sqlExpression =>
                {
                    // The non-short-circuit | runs both rewrites even when the expression already
                    // changed; with || the override condition would keep the old column name
                    // whenever the expression was renamed. A null overrideConditionColumns becomes
                    // an empty list, and with ColumnReferenceRenamer as the renamer an empty list
                    // leaves the condition text unchanged.
                    return RenameSqlExpression(sqlExpression, referencedColumns, oldColumn, newColumn) |
                           RenameIncrementalOverrideCondition(sqlExpression, overrideConditionColumns ?? [], oldColumn, newColumn);
                },
                _ =>
                {
                    return false;
                },
                template =>
                {
                    return RenameCalculationTemplate(template, referencedColumns, oldColumn, newColumn);
                })
            )
            this.eventRaiser.Raise(step, calculation.OutputColumnId);
    }

    private bool RenameSqlExpression(IHydratedSqlExpressionCalculationSettings calculation,
        IReadOnlyList<ExplicitlyUsedColumn> referencedColumns, DatabaseName oldColumn, DatabaseName newColumn)
    {
        // The expression and the override condition each get the columns found in their own text;
        // each rewrite only happens if the renamer changes that text.
        var originalExpression = calculation.Expression;
        var renamedExpression =
            this.columnReferenceRenamer.RenameColumnReferences(referencedColumns, oldColumn, newColumn,
                originalExpression);
        // This is an ordinal string comparison, so a result that differs only in letter case or in
        // added brackets still counts as a rename and is written back.
        var isRenamed = originalExpression != renamedExpression;
        if (isRenamed)
            calculation.Expression = renamedExpression;
        return isRenamed;
    }

    private bool RenameIncrementalOverrideCondition(IHydratedSqlExpressionCalculationSettings calculation,
        IReadOnlyList<ExplicitlyUsedColumn> referencedColumns, DatabaseName oldColumn, DatabaseName newColumn)
    {
        var originalExpression = calculation.IncrementalOverrideCondition;
        var renamedExpression =
            this.columnReferenceRenamer.RenameColumnReferences(referencedColumns, oldColumn, newColumn,
                originalExpression);
        // When the renamer hands back the same null or empty condition, the two compare equal,
        // nothing is written and false is reported.
        var isRenamed = originalExpression != renamedExpression;
        if (isRenamed)
            calculation.IncrementalOverrideCondition = renamedExpression;
        return isRenamed;
    }

    private bool RenameCalculationTemplate(IHydratedCalculationTemplateSettings calculations,
        IReadOnlyList<ExplicitlyUsedColumn> referencedColumns, DatabaseName oldColumn, DatabaseName newColumn)
    {
        // Every setting is visited even after one returned true, because the flag is set rather
        // than returned early; the same referencedColumns list is handed to each setting.
        var isRenamed = false;
        foreach (var setting in calculations.Settings)
        {
            if (RenameSetting(setting, referencedColumns, oldColumn, newColumn))
                isRenamed = true;
        }

        return isRenamed;
    }

    private bool RenameSetting(IHydratedCalculationTemplateSetting calculation,
        IReadOnlyList<ExplicitlyUsedColumn> referencedColumns, DatabaseName oldColumn, DatabaseName newColumn)
    {
        // The five lambdas follow the setting kinds in the order Match takes them. Only an
        // expression setting has text to rewrite and only an array setting holds further settings,
        // so the three kinds between them always yield false.
        return calculation.Match(
            exp =>
            {
                return RenameExpression(exp, referencedColumns, oldColumn, newColumn);
            },
            _ =>
            {
                return false;
            },
            _ =>
            {
                return false;
            },
            _ =>
            {
                return false;
            },
            array =>
            {
                return RenameArray(referencedColumns, array, oldColumn, newColumn);
            });
    }

    private bool RenameArray(IReadOnlyList<ExplicitlyUsedColumn> referencedColumns,
        IHydratedCalculationTemplateArraySetting arg, DatabaseName oldColumn, DatabaseName newColumn)
    {
        var isRenamed = false;
        // Groups are flattened into one sequence and each setting goes back through RenameSetting,
        // so arrays nested inside arrays are renamed at any depth; like the template loop, it
        // keeps going after a change.
        foreach (var setting in arg.Groups.SelectMany(g => g))
        {
            if (RenameSetting(setting, referencedColumns, oldColumn, newColumn))
                isRenamed = true;
        }

        return isRenamed;
    }

    private bool RenameExpression(IHydratedCalculationTemplateExpressionSetting setting,
        IReadOnlyList<ExplicitlyUsedColumn> referencedColumns, DatabaseName oldColumn, DatabaseName newColumn)
    {
        var originalExpression = setting.Expression;
        var renamedExpression =
            this.columnReferenceRenamer.RenameColumnReferences(referencedColumns, oldColumn, newColumn,
                originalExpression);
        var isRenamed = originalExpression != renamedExpression;
        // The setting's current Tokens are passed back along with the new text, so only the
        // expression is replaced.
        if (isRenamed)
            setting.SetExpression(renamedExpression, setting.Tokens);
        return isRenamed;
    }
}
