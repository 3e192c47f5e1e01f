/*
 * Holds the view models for a SQL step and for a pairing of input and output schema columns, where
 * either column may be absent.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.OutColumn;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class SchemaColumnModel
{
    [CanBeNull] public IColumnViewModel? In { get; set; }
    [CanBeNull] public IOutColumnViewModel? Out { get; set; }
}

[UsedInTypeScript]
public class SqlStepViewModel : StepViewModel
{
    private readonly ISqlStep _step;

    public SqlStepViewModel(ISqlStep step)
        : base(step)
    {
        _step = step;
    }

    /// <summary>
    /// A new statement view model is built from the step's hydrated settings each time this is
    /// read.
    /// </summary>
    public SqlStatementViewModel SqlStatement => new(
        _step.HydratedSqlStatementSettings.SqlStatement);

    public override StepType Kind => StepType.Sql;
}
