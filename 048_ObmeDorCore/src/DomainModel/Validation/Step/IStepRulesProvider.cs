/*
 * Yields validation rules for a single step; the owning pipeline is passed alongside the step, so
 * rules can look beyond the step itself.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Validation.Step
{
    public interface IStepRulesProvider
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext,
                                              IPipeline pipeline,
                                              IStep step);
    }
}
