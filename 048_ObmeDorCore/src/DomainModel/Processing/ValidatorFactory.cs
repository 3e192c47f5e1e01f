/*
 * Builds a Validator for any rule set, passing it the logger, log-properties builder and
 * parallelism setting injected here, so callers only supply the rule set.
 */
using System.Runtime.CompilerServices;
using Serilog;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Processing
{
public class ValidatorFactory : IValidatorFactory
{
    private readonly IValidationLogPropertiesBuilder validationLogPropertiesBuilder;
    private readonly DegreeOfParallelismSetting degreeOfParallelismSetting;
    private readonly ILogger logger;

    public ValidatorFactory
    (
        IValidationLogPropertiesBuilder validationLogPropertiesBuilder,
        DegreeOfParallelismSetting degreeOfParallelismSetting,
        ILogger logger
    )
    {
        this.validationLogPropertiesBuilder = validationLogPropertiesBuilder;
        this.degreeOfParallelismSetting = degreeOfParallelismSetting;
        this.logger = logger;
    }

    /// <summary>
    /// Each call makes a new Validator. The factory keeps no per-rule-set state, so one instance
    /// can serve many different rule sets.
    /// </summary>
    public IValidator<TRuleSet> CreateValidator<TRuleSet>(TRuleSet ruleSet) where TRuleSet : IRuleSet =>
        new Validator<TRuleSet>(ruleSet, logger, validationLogPropertiesBuilder, degreeOfParallelismSetting);
}
}
