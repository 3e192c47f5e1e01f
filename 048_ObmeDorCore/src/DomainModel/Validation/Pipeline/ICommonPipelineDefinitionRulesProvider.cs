/*
 * Yields validation rules for one common pipeline definition, taking the IValidationContext
 * interface rather than the concrete ValidationContext that several other rule sets use.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface ICommonPipelineDefinitionRulesProvider
    {
        IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, 
                                              ICommonPipelineDefinition commonPipelineDefinition);
    }
}
