/*
 * Yields validation rules for previewing a pipeline with a given selection of steps, evaluated
 * within the validation context.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IPipelinePreviewRuleSet
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext,
                                              IPipeline pipeline,
                                              IEnumerable<IStep> selectedSteps);
    }
}
