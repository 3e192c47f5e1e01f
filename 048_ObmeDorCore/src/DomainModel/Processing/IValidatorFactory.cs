using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Processing
{
    /// <summary>
    /// Makes the validator that runs a rule set's rules.
    /// </summary>
    public interface IValidatorFactory
    {
        IValidator<TRuleSet> CreateValidator<TRuleSet>(TRuleSet ruleSet) where TRuleSet : IRuleSet;
    }
}
