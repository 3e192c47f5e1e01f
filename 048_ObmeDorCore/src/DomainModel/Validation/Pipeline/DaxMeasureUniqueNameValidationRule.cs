/*
 * Error rule that fails when a DAX measure's name, compared case-insensitively, appears more than
 * once across all measure names and the pipeline's column names. Validate returns null unless both
 * the pipeline's measure group and the DAX measure are enabled. Otherwise it builds the pipeline's
 * columns from the schema, chooses which name each column exposes, and counts matches in
 * HasNameClash.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

public class DaxMeasureUniqueNameValidationRule : IValidationRule
{
    private readonly IAllMeasureNamesProvider allMeasureNamesProvider;
    private readonly ColumnWithAnalyticsBuilder columnWithAnalyticsBuilder;
    private readonly IPipelineTableSchema schema;

    public DaxMeasureUniqueNameValidationRule(
        IValidationContext validationContext,
        IAllMeasureNamesProvider allMeasureNamesProvider,
        ColumnWithAnalyticsBuilder columnWithAnalyticsBuilder,
        IPipelineTableSchema schema)
    {
        this.allMeasureNamesProvider    = allMeasureNamesProvider;
        this.columnWithAnalyticsBuilder = columnWithAnalyticsBuilder;
        this.schema = schema;
        ValidationContext               = validationContext;
    }

    public Enum Code => ValidationCode.DuplicateMeasureNamesDaxMeasure;

    public IValidationContext          ValidationContext { get; }
    public Severity                    Severity          => Severity.Error;
    public IStringFormatArguments      MessageArguments  => new StringFormatArguments(ValidationContext.DaxMeasureAnalytics.MeasureName);

    public bool? Validate()
    {   
        if (AnalyticsDisabled())
        {
            return null;
        }

        IEnumerable<string> pipelineColumnNames = GetPipelineColumnNames();

        return !HasNameClash(ValidationContext.DaxMeasureAnalytics.MeasureName, pipelineColumnNames);
    }

    private IEnumerable<string> GetPipelineColumnNames()
    {
        IReadOnlyList<IColumnWithAnalytics> allPipelineColumns = columnWithAnalyticsBuilder.Build(ValidationContext.Pipeline, schema);

        if (ValidationContext.Model.SupportsTabularDeployment())
        {
            // When measures take name priority in a tabular model, a column with measure analytics
            // enabled is represented by its base column name instead of its display name; other
            // columns, and all non-tabular models, use the display name.
            if (ValidationContext.Model.MeasuresHaveNamePriorityInTabular)
            {
                return allPipelineColumns.Select(c =>
                                                     c.MeasureAnalytics.Enabled ? c.ToBaseColumnName() : c.Name.Display.Value);
            }

            return allPipelineColumns.Select(c => c.Name.Display.Value);
        }
        else
        {
            return allPipelineColumns.Select(c => c.Name.Display.Value);
        }
    }

    private bool AnalyticsDisabled() => !ValidationContext.Pipeline.Analytics.MeasureGroupEnabled ||
                                        !ValidationContext.DaxMeasureAnalytics.Enabled;

    /// <summary>
    /// A clash needs more than one match. 'Sales' appearing once passes, but 'Sales' among the
    /// measure names plus a column displayed as 'sales' gives a count of 2 and fails.
    /// </summary>
    private bool HasNameClash(string measureName, IEnumerable<string> pipelineColumnNames) =>
        allMeasureNamesProvider.MeasureNames()
                               .Concat(pipelineColumnNames)
                               .Count(c => string.Equals(c, measureName, StringComparison.OrdinalIgnoreCase)) > 1;
}
