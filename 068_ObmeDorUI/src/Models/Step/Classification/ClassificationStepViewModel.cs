/*
 * Converts a classification step's rules into a tree of view models. Each rule's root condition
 * becomes a clause group, and each clause inside it becomes either a nested group or a single
 * column comparison. The two cases are handled by mutually recursive mapping methods, so nesting
 * of any depth is copied. Pattern-match conditions are flattened into one string.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.SqlGraph;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.Step.Classification;

[UsedInTypeScript]
public class ClassificationStepViewModel : StepViewModel
{
    public ClassificationStepViewModel(IClassificationStep step) : base(step)
    {
        _step = step;
    }

    public override StepType Kind => StepType.Classification;

    /// <summary>
    /// Nothing is stored here. The query runs again on every enumeration, so it always reads the
    /// step's current rules.
    /// </summary>
    public IEnumerable<ClassificationRuleViewModel> Rules
        => _step.ClassificationSettings.Rules.Select(CreateRuleViewModel);

    private static ClassificationRuleViewModel CreateRuleViewModel(ClassificationRule rule)
        => new(
            label: rule.Label,
            id: rule.Id,
            condition: new ClassificationClauseGroupViewModel(
                children: rule.Condition
                    .Children
                    .Select(CreateClauseViewModel)
                    .ToList(),
                logicalOperator: rule.Condition.LogicalOperator));

    /// <summary>
    /// A clause fills exactly one of its two slots, either the nested group or the column
    /// comparison, and leaves the other at default.
    /// </summary>
    private static ClassificationClauseViewModel CreateClauseViewModel(ClassificationClause clause)
        => clause.Match(
            group: group => new ClassificationClauseViewModel(
                children: CreateClauseGroupViewModel(group),
                column: default),
            clause: column => new ClassificationClauseViewModel(
                children: default,
                column: CreateColumnClauseViewModel(column)));

    private static ClassificationClauseGroupViewModel CreateClauseGroupViewModel(ClassificationClauseGroup group)
        => new(
            children: group.Children.Select(CreateClauseViewModel).ToList(),
            logicalOperator: group.LogicalOperator);

    /// <summary>
    /// Every comparison kind is reduced to a (type, value, not) tuple, so a single constructor call
    /// serves all six kinds.
    /// </summary>
    private static ClassificationColumnClauseViewModel CreateColumnClauseViewModel(ClassificationColumnClause columnClause)
    {
        (ClassificationClauseType type, string value, bool not) = columnClause.Match(
            equals: equals => (ClassificationClauseType.Equals, equals.Value, equals.Not),
            greaterThan: greaterThan => (ClassificationClauseType.GreaterThan, greaterThan.Value, greaterThan.Not),
            greaterThanOrEqual: greaterThanOrEqual => (ClassificationClauseType.GreaterThanOrEqual, greaterThanOrEqual.Value, greaterThanOrEqual.Not),
            lessThan: lessThan => (ClassificationClauseType.LessThan, lessThan.Value, lessThan.Not),
            lessThanOrEqual: lessThanOrEqual => (ClassificationClauseType.LessThanOrEqual, lessThanOrEqual.Value, lessThanOrEqual.Not),
            matches: matches => (ClassificationClauseType.Matches, matches.Values.Select(PatternValueToString).Join(""), matches.Not));

        return new ClassificationColumnClauseViewModel(
            columnId: (string)columnClause.Column.ColumnId,
            columnName: (string)columnClause.Column.Name,
            value: value,
            not: not,
            type: type);
    }

    /// <summary>
    /// Each pattern part becomes a fragment: many becomes "*", single becomes ".", and literal text
    /// passes through unchanged. For example, the parts ["ab", many, single] join to "ab*.".
    /// </summary>
    private static string PatternValueToString(MatchCondition condition)
        => condition.Match(many => "*", single => ".", stringCondition => stringCondition);

    /// <summary>
    /// This is the step passed to the constructor, and Rules reads it on each access.
    /// </summary>
    private IClassificationStep _step;
}
