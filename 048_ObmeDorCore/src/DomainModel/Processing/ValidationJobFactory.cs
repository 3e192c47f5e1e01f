/*
 * Single shared factory that gives each new validation job the same validator, log property
 * builder and failure context generator, paired with the rule set passed on each call.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Processing;

[SingleInstance]
public class ValidationJobFactory
{
    private readonly IValidationLogPropertiesBuilder _validationLogPropertiesBuilder;
    private readonly IValidator _validator;
    private readonly IValidationTaskFailureContextGenerator _validationTaskFailureContextGenerator;

    public ValidationJobFactory(IValidationLogPropertiesBuilder validationLogPropertiesBuilder, IValidator validator,
                                IValidationTaskFailureContextGenerator validationTaskFailureContextGenerator)
    {
        _validationLogPropertiesBuilder = validationLogPropertiesBuilder;
        _validator = validator;
        _validationTaskFailureContextGenerator = validationTaskFailureContextGenerator;
    }

    /// <summary>
    /// Creates a new job on every call; the job is generic over the rule set, so it keeps the
    /// caller's concrete rule set type.
    /// </summary>
    public IValidationJob<TRuleSet> CreateValidationJob<TRuleSet>(TRuleSet ruleSet) where TRuleSet : IRuleSet
    {
        return new ValidationJob<TRuleSet>(_validator, ruleSet, _validationLogPropertiesBuilder, _validationTaskFailureContextGenerator);
    }
}
