/*
 * Yields validation rules for forecasting settings, checked against the input schema within the
 * validation context; the interface is internal to this assembly.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal interface IForecastingRuleSet
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext,
                                              ForecastingSettings settings,
                                              IPipelineTableSchema inputSchema);
    }
}
