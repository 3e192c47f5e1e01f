using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.UI.Models.Step.Classification;

// Written from their callers: ClassificationStepViewModel builds them from a step's rules (named
// constructor arguments), and the classification rule commands receive them from the client and
// read them back (Label, Id, Condition, Children, Operator, Match, ColumnId, ColumnLastKnownName,
// Value, Not, ClassificationClauseType). The parameterless constructors are the ones the JSON
// binding of a command uses.

/// <summary>
/// One rule of a classification step: its label, id and top-level condition group.
/// </summary>
[UsedInTypeScript]
public class ClassificationRuleViewModel
{
    [JsonConstructor]
    private ClassificationRuleViewModel()
    {
    }

    public ClassificationRuleViewModel(string label, Guid id, ClassificationClauseGroupViewModel condition)
    {
        Label = label;
        Id = id;
        Condition = condition;
    }

    public string Label { get; set; } = null!;

    public Guid Id { get; set; }

    public ClassificationClauseGroupViewModel Condition { get; set; } = null!;
}

/// <summary>
/// A group of clauses joined by one logical operator.
/// </summary>
[UsedInTypeScript]
public class ClassificationClauseGroupViewModel
{
    [JsonConstructor]
    private ClassificationClauseGroupViewModel()
    {
    }

    public ClassificationClauseGroupViewModel(List<ClassificationClauseViewModel> children, LogicalOperator logicalOperator)
    {
        Children = children;
        Operator = logicalOperator;
    }

    public List<ClassificationClauseViewModel> Children { get; set; } = new();

    public LogicalOperator Operator { get; set; }
}

/// <summary>
/// A clause: either a nested group (Children) or a column comparison (Column); the other is null.
/// </summary>
[UsedInTypeScript]
public class ClassificationClauseViewModel
{
    [JsonConstructor]
    private ClassificationClauseViewModel()
    {
    }

    public ClassificationClauseViewModel(ClassificationClauseGroupViewModel? children, ClassificationColumnClauseViewModel? column)
    {
        Children = children;
        Column = column;
    }

    public ClassificationClauseGroupViewModel? Children { get; set; }

    public ClassificationColumnClauseViewModel? Column { get; set; }

    /// <summary>
    /// The group when one is set, otherwise the column comparison.
    /// </summary>
    public T Match<T>(Func<ClassificationClauseGroupViewModel, T> group, Func<ClassificationColumnClauseViewModel, T> column)
        => Children != null ? group(Children) : column(Column!);
}

/// <summary>
/// A comparison of one column with a value (for Matches, a pattern of '*' and '.' wildcards).
/// </summary>
[UsedInTypeScript]
public class ClassificationColumnClauseViewModel
{
    [JsonConstructor]
    private ClassificationColumnClauseViewModel()
    {
    }

    public ClassificationColumnClauseViewModel(string columnId, string columnName, string value, bool not, ClassificationClauseType type)
    {
        ColumnId = columnId;
        ColumnLastKnownName = columnName;
        Value = value;
        Not = not;
        ClassificationClauseType = type;
    }

    public string ColumnId { get; set; } = null!;

    public string ColumnLastKnownName { get; set; } = null!;

    public string Value { get; set; } = null!;

    public bool Not { get; set; }

    public ClassificationClauseType ClassificationClauseType { get; set; }
}
