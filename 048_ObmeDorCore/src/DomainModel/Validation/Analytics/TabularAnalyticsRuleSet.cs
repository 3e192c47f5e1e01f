using System.Collections.Generic;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation.Pipeline;

namespace ObmeDor.Core.DomainModel.Validation.Analytics;

/// <summary>
/// The rules of one tabular DAX measure: its name is not empty and clashes with no other measure or pipeline column.
/// Each rule gets a copy of the context carrying the measure under check.
/// </summary>
public class TabularAnalyticsRuleSet : ITabularAnalyticsRuleSet
{
    private readonly IAllMeasureNamesProvider allMeasureNamesProvider;
    private readonly ColumnWithAnalyticsBuilder columnWithAnalyticsBuilder;

    public TabularAnalyticsRuleSet(IAllMeasureNamesProvider allMeasureNamesProvider, ColumnWithAnalyticsBuilder columnWithAnalyticsBuilder)
    {
        this.allMeasureNamesProvider = allMeasureNamesProvider;
        this.columnWithAnalyticsBuilder = columnWithAnalyticsBuilder;
    }

    public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, ITabularDaxMeasureAnalytics measureAnalytics, IPipelineTableSchema pipelineTableSchema)
    {
        validationContext = validationContext with { DaxMeasureAnalytics = measureAnalytics };
        yield return new DaxMeasureNameNotEmptyValidationRule(validationContext);
        yield return new DaxMeasureUniqueNameValidationRule(validationContext, allMeasureNamesProvider, columnWithAnalyticsBuilder, pipelineTableSchema);
    }
}
