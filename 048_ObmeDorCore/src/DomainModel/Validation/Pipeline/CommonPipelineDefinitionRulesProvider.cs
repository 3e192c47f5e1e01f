/*
 * Builds the validation rules for one common pipeline definition. It yields exactly one rule, the
 * mapped-pipeline check, and passes the single injected used-definitions provider to it.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.CommonDataModel;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

public class CommonPipelineDefinitionRulesProvider : ICommonPipelineDefinitionRulesProvider
{
    private readonly IAllUsedCommonPipelineDefinitionsProvider _usedCommonPipelineDefinitionsProvider;

    public CommonPipelineDefinitionRulesProvider(
        IAllUsedCommonPipelineDefinitionsProvider usedCommonPipelineDefinitionsProvider)
    {
        _usedCommonPipelineDefinitionsProvider = usedCommonPipelineDefinitionsProvider;
    }

    public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, ICommonPipelineDefinition commonPipelineDefinition)
    {
        // Because GetRules is an iterator, the rule is created only when the sequence is
        // enumerated, and each enumeration creates a new instance.
        yield return new CommonPipelineDefinitionHasMappedPipelineValidationRule(
            validationContext,
            commonPipelineDefinition, 
            _usedCommonPipelineDefinitionsProvider);
    }
}
