/*
 * Yields validation rules for REST settings, checked against the input schema within the
 * validation context; the interface is internal to this assembly.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal interface IRestRuleSet
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext,
                                              RestSettings restSettings,
                                              IPipelineTableSchema inputSchema);
    }
}
