/*
 * Yields the validation rules for a picklist pipeline; each call receives the validation context,
 * the pipeline and a table schema for it.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Validation.PicklistPipeline
{
    public interface IPicklistPipelineRuleSet
    {
        IEnumerable<IValidationRule> GetRules(
            ValidationContext validationContext, 
            IPipeline pipeline, 
            IPipelineTableSchema pipelineSchema);
    }
}
