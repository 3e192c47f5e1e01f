/*
 * Warns when a common pipeline definition does not appear among the definitions reported by the
 * used-definitions provider, which makes it a template with no mapped pipeline. Validate returns
 * true when a reported definition has the same Id and false otherwise. The warning message carries
 * the definition's default-culture name.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.CommonDataModel;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

public class CommonPipelineDefinitionHasMappedPipelineValidationRule : IValidationRule
{
    private readonly ICommonPipelineDefinition _commonPipelineDefinition;
    private readonly IAllUsedCommonPipelineDefinitionsProvider _usedCommonPipelineDefinitionsProvider;

    public CommonPipelineDefinitionHasMappedPipelineValidationRule(IValidationContext validationContext,
        ICommonPipelineDefinition commonPipelineDefinition,
        IAllUsedCommonPipelineDefinitionsProvider usedCommonPipelineDefinitionsProvider)
    {
        _commonPipelineDefinition = commonPipelineDefinition;
        _usedCommonPipelineDefinitionsProvider = usedCommonPipelineDefinitionsProvider;
        ValidationContext = validationContext;
    }

    public System.Enum Code => ValidationCode.CdmTemplateHasNoMappedPipeline;
    public Severity Severity => Severity.Warning;
    public IValidationContext ValidationContext { get; }
    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(new[]
        {
            _commonPipelineDefinition.Name.DefaultCultureValue
        });

    public bool? Validate()
    {
        // Only the Id is compared, so a different object with the same Id counts as mapped. Any
        // stops at the first match, and the provider is queried again each time Validate runs.
        return _usedCommonPipelineDefinitionsProvider.CommonPipelineDefinitions().Any(
            d => d.Id.Equals(_commonPipelineDefinition.Id));
    }
}
