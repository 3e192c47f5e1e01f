/*
 * Builds the validation rules for a tabular model's DAX measure analytics, given the validation
 * context and the pipeline's table schema.
 */
using System.Collections.Generic;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    public interface ITabularAnalyticsRuleSet
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext context, ITabularDaxMeasureAnalytics measureAnalytics, IPipelineTableSchema pipelineTableSchema);
    }
}
